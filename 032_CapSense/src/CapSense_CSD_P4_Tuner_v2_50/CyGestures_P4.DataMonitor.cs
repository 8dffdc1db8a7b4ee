/*
 * Implements a WinForms panel that shows live touch data: the count of detected fingers, the X and
 * Y of two fingers, and the most recently detected gesture as both a name and a picture. A toolbar
 * button toggles Active, which swaps the button's icon and text and raises StateChanged.
 * UpdateData does nothing while inactive. When a new gesture is reported, the gesture stays on
 * screen until a 3000 ms timer resets the display to no gesture.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public class GarbeRiaMonitor : UserControl
    {
        /// <summary>
        /// Raised only when Active actually changes value, with this control as the sender.
        /// </summary>
        public event EventHandler StateChanged;

        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox;
        private Panel panel1;
        private Label m_lbGesture;
        private Label m_lbFinger2XY;
        private Label m_lbFinger1XY;
        private Label m_lbNumFingers;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label label1;
        private ToolStrip toolStrip1;
        private ToolStripButton m_tsbStart;
        private Timer timer;

        private bool m_active = false;
        /// <summary>
        /// Setting the same value again is a no-op, so repeated assignments raise StateChanged only
        /// once per real change.
        /// </summary>
        public bool Active
        {
            get { return m_active; }
            set
            {
                if (m_active != value)
                {
                    m_active = value;

                    m_tsbStart.Image = (value) ? (Image)QuameRaResources.StopHS : QuameRaResources.PlayHS;
                    m_tsbStart.Text = (value) ? QuameRaResources.StopLabel : QuameRaResources.StartLabel;

                    RaiseOnStateChanged(this);
                }
            }
        }

        /// <summary>
        /// Replaces the designer's placeholder texts, such as "NumFingers", with zero values and
        /// the name of the no-gesture value, so the panel starts in a neutral state.
        /// </summary>
        public GarbeRiaMonitor()
        {
            InitializeComponent();
            m_lbNumFingers.Text = "0";
            m_lbFinger1XY.Text = "0, 0";
            m_lbFinger2XY.Text = "0, 0";
            m_lbGesture.Text = CyEGestures.CSD_GESTURE_NONE.ToString();

            m_tsbStart.Click += new EventHandler(m_tsbStart_Click);
        }

        /// <summary>
        /// Returns whatever the picture box currently shows, which is null after the timer has
        /// cleared the display.
        /// </summary>
        public Image GestureImage
        {
            get { return pictureBox.Image; }
        }

        /// <summary>
        /// The gesture currently on display. It is reset to none by timer_Tick, which lets the same
        /// gesture be shown again once the display has cleared.
        /// </summary>
        private CyEGestures m_gesture = CyEGestures.CSD_GESTURE_NONE;
        /// <summary>
        /// Finger count and coordinates are refreshed on every call while active. The gesture label
        /// and image change only for a gesture different from the one shown. None and liftoff are
        /// filtered out, so a finger lifting does not wipe a gesture that was just displayed.
        /// </summary>
        public void UpdateData(int numFingers, Point finger1XY, Point finger2XY, CyEGestures gesture)
        {
            if (!m_active) return;

            m_lbNumFingers.Text = numFingers.ToString();
            m_lbFinger1XY.Text = string.Format("{0}, {1}", finger1XY.X, finger1XY.Y);
            m_lbFinger2XY.Text = string.Format("{0}, {1}", finger2XY.X, finger2XY.Y);

            // For example, reporting a double click twice in a row updates the picture only on the
            // first call. The repeat is ignored until the timer resets m_gesture to none.
            if (m_gesture != gesture &&
                gesture != CyEGestures.CSD_GESTURE_NONE &&
                gesture != CyEGestures.CSD_GESTURE_LIFTOFF)
            {
                timer.Start();
                m_lbGesture.Text = gesture.ToString();
                m_gesture = gesture;
                UpdateImage(gesture);

            }
        }

        /// <summary>
        /// Maps each gesture to its picture. Direction variants with and without edge, and the
        /// matching flick gestures, share one image per direction. Touchdown reuses the click
        /// image. Unlisted values clear the picture.
        /// </summary>
        private void UpdateImage(CyEGestures gesture)
        {
            switch (gesture)
            {
                case CyEGestures.CSD_GESTURE_NONE: pictureBox.Image = null; break;
                case CyEGestures.GS_CLICK:
                case CyEGestures.CSD_GESTURE_TOUCHDOWN: pictureBox.Image = QuameRaGestureResource.ST_CLICK; break;
                case CyEGestures.GS_DOUBLE_CLICK: pictureBox.Image = QuameRaGestureResource.ST_DOUBLECLICK; break;
                case CyEGestures.GS_CLICK_AND_DRAG: pictureBox.Image = QuameRaGestureResource.ST_CLICK_AND_DRAG; break;
                case CyEGestures.NTH_CLICK: pictureBox.Image = QuameRaGestureResource.MT_CLICK; break;
                case CyEGestures.NTH_GESTURE_ZOOM_IN: pictureBox.Image = QuameRaGestureResource.MT_ZOOM_IN; break;
                case CyEGestures.NTH_GESTURE_ZOOM_OUT: pictureBox.Image = QuameRaGestureResource.MT_ZOOM_OUT; break;
                case CyEGestures.NTH_GESTURE_ROTATE_CW: pictureBox.Image = QuameRaGestureResource.ST_ROTATE_CW; break;
                case CyEGestures.NTH_GESTURE_ROTATE_CCW: pictureBox.Image = QuameRaGestureResource.ST_ROTATE_CCW; break;
                    
                case CyEGestures.MT_GESTURE_NORTH:
                case CyEGestures.MT_GESTURE_NORTH_NOEDGE: pictureBox.Image = QuameRaGestureResource.MT_NORTH; break;
                case CyEGestures.MT_GESTURE_SOUTH:
                case CyEGestures.MT_GESTURE_SOUTH_NOEDGE: pictureBox.Image = QuameRaGestureResource.MT_SOUTH; break;
                case CyEGestures.MT_GESTURE_EAST:
                case CyEGestures.MT_GESTURE_EAST_NOEDGE: pictureBox.Image = QuameRaGestureResource.MT_EAST; break;
                case CyEGestures.MT_GESTURE_WEST:
                case CyEGestures.MT_GESTURE_WEST_NOEDGE: pictureBox.Image = QuameRaGestureResource.MT_WEST; break;
                    
                case CyEGestures.ST_GESTURE_NORTH:
                case CyEGestures.MT_GESTURE_FLICK_NORTH:
                case CyEGestures.MT_GESTURE_FLICK_NORTH_NOEDGE: pictureBox.Image = QuameRaGestureResource.ST_NORTH; break;
                case CyEGestures.ST_GESTURE_EAST:
                case CyEGestures.MT_GESTURE_FLICK_EAST:
                case CyEGestures.MT_GESTURE_FLICK_EAST_NOEDGE: pictureBox.Image = QuameRaGestureResource.ST_EAST; break;
                case CyEGestures.ST_GESTURE_SOUTH:
                case CyEGestures.MT_GESTURE_FLICK_SOUTH:
                case CyEGestures.MT_GESTURE_FLICK_SOUTH_NOEDGE: pictureBox.Image = QuameRaGestureResource.ST_SOUTH; break;
                case CyEGestures.ST_GESTURE_WEST:
                case CyEGestures.MT_GESTURE_FLICK_WEST:
                case CyEGestures.MT_GESTURE_FLICK_WEST_NOEDGE: pictureBox.Image = QuameRaGestureResource.ST_WEST; break;
                    
                case CyEGestures.ST_GESTURE_EAST_EDGE_SWIPE: pictureBox.Image = QuameRaGestureResource.ST_E_EDGE_SWIPE; break;
                case CyEGestures.ST_GESTURE_WEST_EDGE_SWIPE: pictureBox.Image = QuameRaGestureResource.ST_W_EDGE_SWIPE; break;
                case CyEGestures.ST_GESTURE_SOUTH_EDGE_SWIPE: pictureBox.Image = QuameRaGestureResource.ST_S_EDGE_SWIPE; break;
                case CyEGestures.ST_GESTURE_NORTH_EDGE_SWIPE: pictureBox.Image = QuameRaGestureResource.ST_N_EDGE_SWIPE; break;

                case CyEGestures.ST_GESTURE_NORTH_EAST: pictureBox.Image = QuameRaGestureResource.ST_N_EAST; break;
                case CyEGestures.ST_GESTURE_SOUTH_EAST: pictureBox.Image = QuameRaGestureResource.ST_S_EAST; break;
                case CyEGestures.ST_GESTURE_SOUTH_WEST: pictureBox.Image = QuameRaGestureResource.ST_S_WEST; break;
                case CyEGestures.ST_GESTURE_NORTH_WEST: pictureBox.Image = QuameRaGestureResource.ST_N_WEST; break;

                case CyEGestures.CSD_GESTURE_LIFTOFF: pictureBox.Image = new Bitmap(pictureBox.Width, pictureBox.Height); break;

                default: pictureBox.Image = null; break;
            }
        }

        /// <summary>
        /// Checks for null so that raising the event with no subscribers does nothing.
        /// </summary>
        private void RaiseOnStateChanged(object sender)
        {
            if (StateChanged != null) StateChanged(sender, new EventArgs());
        }

        private void m_tsbStart_Click(object sender, EventArgs e)
        {
            Active = !Active;
        }

        /// <summary>
        /// Runs once per displayed gesture. It clears the picture and label, forgets the gesture so
        /// a repeat can be shown again, and stops itself so that it does not fire again until
        /// UpdateData restarts it.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            UpdateImage(CyEGestures.CSD_GESTURE_NONE);
            m_lbGesture.Text = CyEGestures.CSD_GESTURE_NONE.ToString();
            m_gesture = CyEGestures.CSD_GESTURE_NONE;
            timer.Stop();
        }

        /// <summary>
        /// The timer is created inside components, so disposing components also disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The docked controls are added fill first, then the top panel, then the toolbar. The
        /// toolbar is therefore laid out at the very top, the info panel below it, and the picture
        /// box fills the remaining area.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBox = new PictureBox();
            this.panel1 = new Panel();
            this.m_lbGesture = new Label();
            this.m_lbFinger2XY = new Label();
            this.m_lbFinger1XY = new Label();
            this.m_lbNumFingers = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.toolStrip1 = new ToolStrip();
            this.m_tsbStart = new ToolStripButton();
            this.timer = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBox.Dock = DockStyle.Fill;
            this.pictureBox.Location = new Point(0, 98);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(180, 180);
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox.TabIndex = 2;
            this.pictureBox.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_lbGesture);
            this.panel1.Controls.Add(this.m_lbFinger2XY);
            this.panel1.Controls.Add(this.m_lbFinger1XY);
            this.panel1.Controls.Add(this.m_lbNumFingers);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(180, 73);
            this.panel1.TabIndex = 3;
            // 
            // m_lbGesture
            // 
            this.m_lbGesture.AutoSize = true;
            this.m_lbGesture.Location = new Point(97, 52);
            this.m_lbGesture.Name = "m_lbGesture";
            this.m_lbGesture.Size = new Size(44, 13);
            this.m_lbGesture.TabIndex = 7;
            this.m_lbGesture.Text = "Gesture";
            // 
            // m_lbFinger2XY
            // 
            this.m_lbFinger2XY.AutoSize = true;
            this.m_lbFinger2XY.Location = new Point(97, 36);
            this.m_lbFinger2XY.Name = "m_lbFinger2XY";
            this.m_lbFinger2XY.Size = new Size(27, 13);
            this.m_lbFinger2XY.TabIndex = 6;
            this.m_lbFinger2XY.Text = "X, Y";
            // 
            // m_lbFinger1XY
            // 
            this.m_lbFinger1XY.AutoSize = true;
            this.m_lbFinger1XY.Location = new Point(97, 20);
            this.m_lbFinger1XY.Name = "m_lbFinger1XY";
            this.m_lbFinger1XY.Size = new Size(27, 13);
            this.m_lbFinger1XY.TabIndex = 5;
            this.m_lbFinger1XY.Text = "X, Y";
            // 
            // m_lbNumFingers
            // 
            this.m_lbNumFingers.AutoSize = true;
            this.m_lbNumFingers.Location = new Point(97, 4);
            this.m_lbNumFingers.Name = "m_lbNumFingers";
            this.m_lbNumFingers.Size = new Size(63, 13);
            this.m_lbNumFingers.TabIndex = 4;
            this.m_lbNumFingers.Text = "NumFingers";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(3, 52);
            this.label4.Name = "label4";
            this.label4.Size = new Size(92, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Gesture detected:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(3, 36);
            this.label3.Name = "label3";
            this.label3.Size = new Size(74, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Finger2 (X, Y):";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 20);
            this.label2.Name = "label2";
            this.label2.Size = new Size(74, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Finger1 (X, Y):";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 4);
            this.label1.Name = "label1";
            this.label1.Size = new Size(88, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Detected fingers:";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.m_tsbStart});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(180, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_tsbStart
            // 
            this.m_tsbStart.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_tsbStart.Image = QuameRaResources.PlayHS;
            this.m_tsbStart.ImageTransparentColor = Color.Magenta;
            this.m_tsbStart.Name = "m_tsbStart";
            this.m_tsbStart.Size = new Size(23, 22);
            this.m_tsbStart.Text = "Start";
            // 
            // timer
            // 
            this.timer.Interval = 3000;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            // 
            // GarbeRiaMonitor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "GarbeRiaMonitor";
            this.Size = new Size(180, 278);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
   }
}
