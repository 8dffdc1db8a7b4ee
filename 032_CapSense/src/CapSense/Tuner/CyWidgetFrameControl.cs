/*
 * Hosts one widget's drawing control inside a frame that has an optional name label, picking the
 * control class from the widget type. The frame clips itself to a region made of the widget
 * control's shape plus the label panel. That region is recomputed on load, on resize and after
 * zooming, so WinForms paints and hit-tests only inside it. Zooming applies only to touchpad
 * controls and reports whether segment sizes stay within limits.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CapSense.Tuner;
using CapSense.Tuner.Controls;

namespace CapSense.Tuner
{
    public partial class CyWidgetFrameControl : UserControl
    {
        private bool m_selected;
        private CyWidgetControl m_widgetCtrl;
        /// <summary>
        /// Set only for touchpad widgets, from the 2D control; it is null for every other widget
        /// type.
        /// </summary>
        private readonly CyTouchField m_touchField;

        public CyWidgetControl WidgetControl
        {
            get { return m_widgetCtrl; }
            set { m_widgetCtrl = value; }
        }

        public CyTouchField TouchField { get { return m_touchField; } }

        #region Constructor + Overrides

        /// <summary>
        /// Every set calls UpdateSelected on the widget control, even when the value is unchanged.
        /// </summary>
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

        public CyWidgetFrameControl(Control customControl, CyWidget widget)
            : this(widget, null, customControl)
        {

        }

        /// <summary>
        /// The label text is set after the main constructor has run. The label stays hidden until
        /// OnLoad positions and shows it.
        /// </summary>
        public CyWidgetFrameControl(CyWidget widget, string name, CySensor sensor)
            : this(widget, sensor, null)
        {
            m_name_label.Text = name;
        }

        /// <summary>
        /// Buttons get a base CyWidgetControl tied to the sensor, while linear and radial sliders,
        /// encoder dials and touchpads get their own control classes. A widget type not listed
        /// leaves no control, so panelWidget stays empty.
        /// </summary>
        public CyWidgetFrameControl(CyWidget widget, CySensor sensor, Control customControl)
        {
            InitializeComponent();
            m_name_label.Visible = false;

            CyWidgetControl widgetCtrl = null;

            switch (widget.Type)
            {
                case CyEWidgetType.Button:
                    widgetCtrl = new CyWidgetControl(widget, sensor);
                    break;
                case CyEWidgetType.LinearSlider:
                    widgetCtrl = new CyLinearSliderControl(widget);
                    break;
                case CyEWidgetType.RadialSlider:
                    widgetCtrl = new CyRadialSliderControl(widget);
                    break;
                case CyEWidgetType.EncoderDial:
                    widgetCtrl = new CyEncoderDialControl(widget);
                    break;
                    widgetCtrl = new CyCustomWidgetControl(widget, customControl);
                    break;
                case CyEWidgetType.Touchpad:
                    Cy2DControl ctrl = new Cy2DControl(widget);
                    m_touchField = ctrl.TouchField;
                    widgetCtrl = ctrl;
                    break;
            }

            if (widgetCtrl != null)
            {
                panelWidget.Controls.Add(widgetCtrl);
                widgetCtrl.Visible = true;
                m_widgetCtrl = widgetCtrl;
            }
        }

        /// <summary>
        /// The widget's position in client coordinates can shift with size, so the clip region is
        /// rebuilt.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetRegion();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // This fix a bug about not drawing the widget
            // Forcing a redraw on load the widget will be drawn correctly
            Redraw();
            // Centres the label vertically on the first segment, using half the segment width as
            // the offset. For example, Top 3, segment width 40 and text height 13 give Y = 3 + 20
            // - 6 = 17.
            if (m_widgetCtrl.WidgetType == CyEWidgetType.Button || m_widgetCtrl.WidgetType == CyEWidgetType.Button)
            {
                Size size = TextRenderer.MeasureText(m_name_label.Text, m_name_label.Font);

                m_name_label.Location = new Point(0, m_widgetCtrl.Top + (m_widgetCtrl.Segments[0].Width / 2) - (size.Height / 2));
                m_name_label.Visible = true;
            }

            // Runs last, so the region is built after Redraw and label placement.
            SetRegion();
        }

        /// <summary>
        /// Returns a string representation of the control.
        /// </summary>
        /// <returns>An empty string.</returns>
        public override string ToString()
        {
            return string.Empty;
        }
        #endregion Constructor + Overrides
        #region Methods

        public void UpdateSelected()
        {
            WidgetControl.UpdateState(true);
        }

        /// <summary>
        /// Only touchpad controls are zoomed; any other widget type returns false and nothing
        /// changes. The step is added to the scale factor, and when UpdateSensorWidth returns true
        /// the control is re-laid out, redrawn and re-clipped. The result is false when a shrink
        /// leaves any segment below 25 wide or high, or a growth leaves any above 175. The new
        /// scale is kept either way. For example, step -0.1 leaving one segment 24 wide returns
        /// false.
        /// </summary>
        public bool Zoom(Single step)
        {
            Cy2DControl ctrl = m_widgetCtrl as Cy2DControl;

            if (ctrl != null)
            {
                m_widgetCtrl.ScaleFactor += step;

                if (ctrl.UpdateSensorWidth())
                {
                    ctrl.UpdateLayout();

                    Redraw();
                    SetRegion();

                    if (step < 0.0f)
                    {
                        for (int segment = 0; segment < ctrl.Segments.Count; segment++)
                        {
                            if (ctrl.Segments[segment].Width < 25 || ctrl.Segments[segment].Height < 25)
                            {
                                return false;
                            }
                        }
                    }
                    else if (step > 0.0f)
                    {
                        for (int segment = 0; segment < ctrl.Segments.Count; segment++)
                        {
                            if (ctrl.Segments[segment].Width > 175 || ctrl.Segments[segment].Height > 175)
                            {
                                return false;
                            }
                        }
                    }
                }

                // Also reached when UpdateSensorWidth returns false, in which case the size checks
                // are skipped.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Forces a redraw through a zero-degree rotation and Flip(true); adding zero leaves the
        /// angle unchanged.
        /// </summary>
        public void Redraw()
        {
            if (m_widgetCtrl != null)
            {
                m_widgetCtrl.RotateWidgetAddToAngle(0);
                m_widgetCtrl.Flip(true);
            }
        }

        /// <summary>
        /// Starts from an empty region, then unions in the widget's area and the label panel's
        /// bounds.
        /// </summary>
        public void SetRegion()
        {
            Region region = new Region(Rectangle.Empty);
            if (m_widgetCtrl == null)
            {
                return;
            }
            // A shaped widget contributes a copy of its own region, shifted by its location
            // converted into this control's client coordinates.
            if (m_widgetCtrl.Region != null)
            {
                Region widgetRegion = new Region(m_widgetCtrl.Region.GetRegionData());
                Point controlLocation = this.PointToClient(m_widgetCtrl.PointToScreen(m_widgetCtrl.Location));
                widgetRegion.Translate(controlLocation.X, controlLocation.Y);
                region.Union(widgetRegion);
            }
            else
            {
                // An unshaped widget contributes its bounds shifted by 3,3, which is panelWidget's
                // offset inside the table layout.
                Region widgetRegion = new Region(m_widgetCtrl.Bounds);
                widgetRegion.Translate(3, 3);
                region.Union(widgetRegion);
            }
            region.Union(new Region(panel1.Bounds));
            // The control gets a fresh region built from the data of the working region, not the
            // working region object itself.
            this.Region = new Region(region.GetRegionData());
        }

        #endregion Methods
    }
}
