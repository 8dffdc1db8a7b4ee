/*
 * Frames one widget control under a label with the widget's name. The constructor picks the
 * control class from the first widget's type. It then routes mouse events from every child to the
 * frame, so presses and moves anywhere on the widget reach the frame's own MouseDown and MouseMove
 * in frame coordinates. On each resize, SetRegion clips the frame to the widget's shape plus the
 * label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
    public class CyWidgetFrameControl : System.Windows.Forms.UserControl
    {
        #region Variables
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Panel panelWidget;

        public CyWidgetControl m_widget;

        public bool Selected
        {
            get { return m_selected; }
            set { 
              m_selected = value;
              UpdateSelected();
            }
        }
        protected bool m_isMoveble = true;
        private bool m_selected = false;

        public CyTunerProperties m_tunProps = null;

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructors

        public CyWidgetFrameControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// this() runs InitializeComponent first, so labelName and panelWidget exist. Only the 2D
        /// types receive the whole widget list; the rest use the first widget. For a type not in
        /// the switch, no control is added, m_widget stays null and the Load handler is not
        /// attached.
        /// </summary>
        public CyWidgetFrameControl(List<CyWidget> listWidgets, List<CyScanSlot> listScanSlots)
            : this()
        {
            labelName.Text = listWidgets[0].m_name;
            CyWidgetControl wc = null;
            switch (listWidgets[0].m_type)
            {
                case CySensorType.Button:
                case CySensorType.Proximity:
                case CySensorType.Custom:
                    wc = new CyWidgetControl(listWidgets[0], listScanSlots);
                    break;
                case CySensorType.LinearSlider:
                    wc = new CySliderLinearControl(listWidgets[0], listScanSlots);
                    break;
                case CySensorType.RadialSlider:
                    wc = new CySliderRadialControl(listWidgets[0], listScanSlots);
                    break;
                case CySensorType.Touchpad:
                case CySensorType.MatrixButton:
                case CySensorType.TouchpadRotary:
                case CySensorType.TouchpadLinearSlider:
                    wc = new Cy2DControl(listWidgets, listScanSlots);
                    break;
            }
            if (wc != null)
            {
                panelWidget.Controls.Add(wc);
                wc.Visible = true;
                // Hooks are attached after the widget is added, so its child controls are covered
                // too.
                SetMoveActions(this);
                m_widget = wc;
                this.Load += new System.EventHandler(this.CyWidgetFrameControl_Load);
            }
        }

        #endregion

        #region Supported Methods

        /// <summary>
        /// update control coloring
        /// </summary>
        public void UpdateSelected()
        {
            // Validation mode overrides the selection colour. This method requires m_widget to be
            // set.
            labelName.ForeColor = (Selected) ? QuameRaConst.CNT_SELECTED_COLOR : QuameRaConst.CNT_NONSELECTED_COLOR;
            if (m_tunProps != null && m_tunProps.m_isValidationMode)
                labelName.ForeColor = QuameRaConst.CNT_NONSELECTED_COLOR;
            m_widget.UpdateState(true);
        }

        /// <summary>
        /// Save control on side panel to restore location
        /// </summary>
        public void SaveLocation()
        {
            if (this.Parent != null && this.Parent is Panel)
            {
                // AutoScrollPosition is negative once the panel scrolls, so subtracting it gives
                // the position in the scrolled content: Location (10, 20) with scroll (0, -100)
                // saves (10, 120).
                System.Drawing.Point autoscroll = (this.Parent as Panel).AutoScrollPosition;
                autoscroll = new System.Drawing.Point(this.Location.X - autoscroll.X,
                    this.Location.Y - autoscroll.Y);
                m_widget.SavedLocation = autoscroll;
            }
        }
        
        /// <summary>
        /// Rotate and flip widgets to get correct view
        /// </summary>
        private void CyWidgetFrameControl_Load(object sender, System.EventArgs e)
        {
            // Once loaded, adding 0 to the current angle reapplies the stored rotation, and then
            // Flip(true) runs.
            m_widget.RotateWidgetAddToAngle(0);
            m_widget.Flip(true);
        }

        private void CyWidgetFrameControl_SizeChanged(object sender, EventArgs e)
        {
            SetRegion();
        }

        
        public override string ToString()
        {
            return labelName.Text;
        }

        public void Zoom(float step)
        {
        }

        /// <summary>
        /// The method recurses, so every nested control is covered. Controls added later are not
        /// covered, and each call adds another handler on top of those already attached.
        /// </summary>
        public void SetMoveActions(Control container)
        {
            foreach (Control cnt in container.Controls)
            {
                cnt.MouseMove += new MouseEventHandler(cnt_MouseMove);
                cnt.MouseDown += new MouseEventHandler(cnt_MouseDown);
                SetMoveActions(cnt);
            }
        }

        private void cnt_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Converts the child's point to frame coordinates through the screen: a child at (4,
            // 29) pressed at (10, 10) gives (14, 39). Raising the frame's own OnMouseDown makes
            // the press look as if it hit the frame.
            Point p = PointToClient((sender as Control).PointToScreen(e.Location));
            MouseEventArgs mouseArgs = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
            base.OnMouseDown(mouseArgs);
        }

        private void cnt_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point p = PointToClient((sender as Control).PointToScreen(e.Location));
            MouseEventArgs mouseArgs = new MouseEventArgs(e.Button, e.Clicks, p.X,p.Y, e.Delta);
            base.OnMouseMove(mouseArgs);
        }

        public void SetRegion()
        {
            // Starts from an empty region. Without a widget control, the frame keeps its current
            // Region.
            Region r = new Region(new System.Drawing.Rectangle());
            if (m_widget == null)
                return;
            if (m_widget.Region != null)
            {
                // A copy of the widget's region is moved by the widget's Location, mapped through
                // the widget's screen position into frame coordinates. Without a region, the
                // widget's bounds shifted by 3 pixels are used.
                Region r0 = new Region(m_widget.Region.GetRegionData());
                Point p = this.PointToClient(m_widget.PointToScreen(m_widget.Location));
                r0.Translate(p.X, p.Y);
                r.Union(r0);

            }
            else
            {
                Region r0 = new Region(m_widget.Bounds);
                r0.Translate(3, 3);
                r.Union(r0);
            }
            // The label's bounds are always added, so the name stays inside the visible region.
            r.Union(new Region(labelName.Bounds));
            this.Region = new Region(r.GetRegionData());
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                components = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelName = new System.Windows.Forms.Label();
            this.panelWidget = new System.Windows.Forms.Panel();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AutoSize = true;
            this.tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.labelName, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.panelWidget, 0, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.Size = new System.Drawing.Size(60, 33);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelName.ForeColor = System.Drawing.Color.Gray;
            this.labelName.Location = new System.Drawing.Point(4, 4);
            this.labelName.Margin = new System.Windows.Forms.Padding(4);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(52, 17);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "label1";
            // 
            // panelWidget
            // 
            this.panelWidget.AutoSize = true;
            this.panelWidget.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelWidget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelWidget.Location = new System.Drawing.Point(4, 29);
            this.panelWidget.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panelWidget.Name = "panelWidget";
            this.panelWidget.Size = new System.Drawing.Size(52, 1);
            this.panelWidget.TabIndex = 1;
            // 
            // CyWidgetFrameControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tableLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CyWidgetFrameControl";
            this.Size = new System.Drawing.Size(60, 33);
            this.SizeChanged += new System.EventHandler(this.CyWidgetFrameControl_SizeChanged);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
