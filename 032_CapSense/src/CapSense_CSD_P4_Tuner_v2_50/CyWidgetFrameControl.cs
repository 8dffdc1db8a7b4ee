/*
 * Frames one widget control under a bold name label: the constructor builds the widget type that
 * matches the first widget's sensor type, puts it in the inner panel and hooks mouse handlers on
 * every child. Those handlers turn child mouse events into the frame's own events in frame
 * coordinates, so whatever listens to the frame can drag it. Load redraws the widget, and every
 * size change clips the frame's Region to the widget's shape plus the label. Selected recolors the
 * label, and Zoom rescales 2D widgets within segment size limits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CyWidgetFrameControl : UserControl
    {
        // To Move
        protected bool m_isMovable = true;
       
       
        #region WIDGET VARIABLES

        /// <summary>
        /// Set only when the constructor finds a matching sensor type; UpdateSelected and
        /// SaveLocation use it without a null check, so they need a widget.
        /// </summary>
        private CyWidgetControl m_widget;// the widget in the touch field instance
        private CyTunerProperties m_tunerProperties;
        private bool m_selected = false;
        /// <summary>
        /// Assigned only for TOUCH_PAD and MATRIX_BUTTON_AS_2D; for every other type it stays null.
        /// </summary>
        private readonly CyTouchField m_touchField;

        public CyWidgetControl Widget
        {
            get { return m_widget; }
            set { m_widget = value; }
        }

        public CyTunerProperties TunerProperties
        {
            get { return m_tunerProperties; }
            set { m_tunerProperties = value; }
        }

        public CyTouchField TouchField
        {
            get { return m_touchField; }
        }

        public bool Selected
        {
            get
            {
                return this.m_selected;
            }
            set
            {
                // Storing comes first so UpdateSelected reads the new value when it picks the
                // label color.
                this.m_selected = value;
                this.UpdateSelected();                
            }
        }

        #endregion


        #region CONSTRUCTORS

        // Empty constructor
        public CyWidgetFrameControl() 
        {
            InitializeComponent();
        }
       
        /// <param name="listWidgets"> List of widgets used to instantiate control </param>
        /// <param name="listScanSlots"> Scan Slots to use for scanning </param>
        public CyWidgetFrameControl(List<CyWidget> listWidgets, List<CyScanSlot> listScanSlots)
            : this()
        {            
            // Only the first entry names the frame and picks the control type; an empty list
            // throws here. Only the 2D controls get the whole list.
            m_labelName.Text = listWidgets[0].m_name;
            CyWidgetControl widget = null;
            switch (listWidgets[0].m_type)
            {
                case CySensorType.BUTTONS:
                case CySensorType.MATRIX_BUTTON:
                case CySensorType.MATRIX_EXTERNAL_BUTTON:            
                    widget = new CyWidgetControl(listWidgets[0], listScanSlots);
                    break;

                case CySensorType.LINEAR_SLIDER:
                    widget = new CySliderLinearControl(listWidgets[0], listScanSlots);                   
                    break;
                
                case CySensorType.RADIAL_SLIDER:                   
                    widget = new CySliderRadialControl(listWidgets[0], listScanSlots);
                    break;

                case CySensorType.TOUCH_PAD:
                case CySensorType.MATRIX_BUTTON_AS_2D:
                    widget = new Cy2DControl(listWidgets, listScanSlots);
                    m_touchField = (widget as Cy2DControl).TouchField;
                    break;

                // These types also build a 2D control, but leave TouchField null.
                case CySensorType.CAPSENSE_OPTIMUS_2D_604:
                case CySensorType.CAPSENSE_OPTIMUS_2D_608:
                    widget = new Cy2DControl(listWidgets, listScanSlots);
                    break;

            }

            
            // With an unmatched type nothing is added, no move handlers are hooked and Load never
            // redraws.
            if (widget != null)
            {
                panelWidget.Controls.Add(widget);
                widget.Visible = true;
                // Hooked after the widget is added, so the widget's own children get the handlers
                // too; controls added later do not.
                this.SetMoveActions(this);
                this.m_widget = widget;
                widget.Cursor = Cursors.Default;
                this.Load += CyWidgetFrameControl_Load;
            }

            m_labelName.Cursor = CyGuiHelper.GetCustomCursor(QuameRaResources.openhand);

            
        }
        
        #endregion

        #region RENDER FUNCTIONS


        private void CyWidgetFrameControl_Load(object sender, EventArgs e)
        {
            Redraw();
        }

        private void CyWidgetFrameControl_SizeChanged(object sender, EventArgs e)
        {
            SetRegion();
        }
        
        #endregion

        #region MOVE FUNCTIONS

        /// <summary>
        /// Sensor controls, or controls tagged with one, keep their cursor so clicks on sensors do
        /// not look like a drag. The point is mapped from the sender's client space to the frame's
        /// via screen space: a click at (5,5) on a child placed at (10,20) in the frame arrives as
        /// about (15,25).
        /// </summary>
        private void cnt_MouseDown(object sender, MouseEventArgs e)
        {
            // Change the cursor
            if (!(sender is CySensorControl) && !(((Control)sender).Tag is CySensorControl))
            {
                if (e.Button == MouseButtons.Left)
                {
                    Cursor.Current = CyGuiHelper.GetCustomCursor(QuameRaResources.closedhand);
                }
            }
            Point p = this.PointToClient(((Control)sender).PointToScreen(e.Location));
            MouseEventArgs mouseEventArgs = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
            this.OnMouseDown(mouseEventArgs);

        }

        private void cnt_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Cursor.Current = CyGuiHelper.GetCustomCursor(QuameRaResources.closedhand);
            }
            Point p = this.PointToClient(((Control)sender).PointToScreen(e.Location));
            MouseEventArgs mouseEventArgs = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
            this.OnMouseMove(mouseEventArgs);
        }

        /// <summary>
        /// The up event only restores the cursor; unlike down and move, it is not raised on the
        /// frame.
        /// </summary>
        private void cnt_MouseUp(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        #endregion

        #region GENERAL FUNCTIONS

        public override string ToString()
        {
            return m_labelName.Text;
        }

       
        public void ClearTraces()
        {
            if (m_widget is Cy2DControl)
            {
                (m_widget as Cy2DControl).ClearTraces();
            }
        }
        



        public void UpdateSelected()
        {
            m_labelName.ForeColor = (this.Selected) ? QuameRaConst.CNT_SELECTED_COLOR : QuameRaConst.CNT_NONSELECTED_COLOR;
            // In validation mode the label always shows the unselected color, whatever Selected
            // holds.
            if (m_tunerProperties != null && m_tunerProperties.m_isValidationMode)
            {
                m_labelName.ForeColor = QuameRaConst.CNT_NONSELECTED_COLOR;
            }
            m_widget.UpdateState(true);
        }



        public void SaveLocation()
        {
            if (this.Parent != null && this.Parent is Panel)
            {
                // AutoScrollPosition is negative once the panel is scrolled, so subtracting it
                // gives the spot in unscrolled content: Location (50,40) with the panel scrolled
                // 100 down gives (0,-100) and saves (50,140).
                Point location = (this.Parent as Panel).AutoScrollPosition;
                Point controlLocation = this.Location;
                location = new Point(controlLocation.X - location.X, this.Location.Y - location.Y);
                m_widget.SavedLocation = location;
            }
        }


        /// <summary>
        /// Only Cy2DControl zooms; other widgets return false. The scale change stays even when
        /// false comes back. False means a segment went under 25 px while shrinking or over 175 px
        /// while growing, so the caller can stop stepping. True comes back if the sensor width does
        /// not update or the step is zero.
        /// </summary>
        public bool Zoom(float step)
        {
            if (m_widget is Cy2DControl)
            {
                Cy2DControl widget = m_widget as Cy2DControl;
                m_widget.ScaleFactor += step;

                // Layout, redraw and region are refreshed only when the sensor width actually
                // changed.
                if (widget.UpdateSensorWidth())
                {
                    widget.UpdateLayOut();
                    Redraw();
                    SetRegion();

                    if (step < 0)
                    {
                        for (int i = 0; i < widget.SegmentList.Count; i++)
                        {
                            if(widget.SegmentList[i].Width < 25 || widget.SegmentList[i].Height < 25)
                                return false;
                        }                        
                    }
                    else if (step > 0)
                    {
                        for (int i = 0; i < widget.SegmentList.Count; i++)
                        {
                            if (widget.SegmentList[i].Width > 175 || widget.SegmentList[i].Height > 175)
                                return false;
                        }  
                    }
                }

                return true;
            }

            return false;
            
        }


        /// <summary>
        /// Walks the whole control tree, including the frame's own panel and label. Each call adds
        /// another set of handlers, so calling it twice on a control fires each handler twice.
        /// </summary>
        public void SetMoveActions(Control container)
        {
            foreach (Control cnt in container.Controls)
            {
                cnt.MouseMove += new MouseEventHandler(cnt_MouseMove);
                cnt.MouseDown += new MouseEventHandler(cnt_MouseDown);
                cnt.MouseUp += new MouseEventHandler(cnt_MouseUp);
                SetMoveActions(cnt);
            }
        }


        /// <summary>
        /// Called on Load and after each zoom step.
        /// </summary>
        public void Redraw()
        {
            if (m_widget != null)
            {
                m_widget.RotateWidgetAddToAngle(0);
                m_widget.Flip(true);
            }
        }
        /// <summary>
        /// Called on each size change and after a zoom step. Outside this region the frame neither
        /// paints nor gets mouse input.
        /// </summary>
        public void SetRegion()
        {
            Region tmpRegion = new Region(Rectangle.Empty);
            if (m_widget == null)
                return;
            if (m_widget.Region != null)
            {
                // The widget's shaped region is copied from its data and moved into frame
                // coordinates by mapping the widget's Location through screen space.
                Region rgn = new Region(m_widget.Region.GetRegionData());
                Point p = this.PointToClient(m_widget.PointToScreen(m_widget.Location));
                rgn.Translate(p.X, p.Y);
                tmpRegion.Union(rgn);
            }
            else
            {
                // Without a shaped region the widget's plain bounds rectangle is used, shifted by
                // 3 px on each axis.
                Region rgn = new Region(m_widget.Bounds);
                rgn.Translate(3,3);
                tmpRegion.Union(rgn);
            }
            // The label is always added so the name stays visible and can be grabbed to drag.
            tmpRegion.Union(new Region(m_labelName.Bounds));

            // Rebuilt from region data so the control gets its own Region, separate from the
            // working tmpRegion.
            this.Region = new Region(tmpRegion.GetRegionData());
        }
        #endregion
    }
}
