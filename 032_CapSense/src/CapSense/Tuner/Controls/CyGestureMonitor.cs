/*
 * Shows a picture for each gesture identifier passed to SetImage and can clear it automatically
 * after a user-chosen delay. A WinForms timer, restarted on every reported gesture, does the
 * clearing. A check box turns the delay on or off, and a spinner sets its length in milliseconds.
 * Changes to either control raise PropertyChanged ("DelayEnabled" or "DelayInterval").
 * GetPreferences and SetPreferences copy both settings to and from a preferences object.
 */
using System.ComponentModel;
using System;

namespace CapSense.Tuner.Controls
{
    public class CyGestureMonitor : System.Windows.Forms.UserControl
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private IContainer components;
        private System.Windows.Forms.GroupBox m_gbDetectedGesture;
        private CapSense.Controls.CyPictureBox m_gestureImage;
        private System.Windows.Forms.NumericUpDown m_numDelay;
        private System.Windows.Forms.Timer m_timerImageDelay;
        private System.Windows.Forms.ErrorProvider m_errorProvider;
        private System.Windows.Forms.CheckBox m_chbDelay;

        /// <summary>
        /// Supplies the spinner's bounds and the initial spinner value and timer interval.
        /// </summary>
        readonly CyRange R_DELAY = new CyRange(1000, 1, 100000);

        public CyGestureMonitor()
        {
            InitializeComponent();
            // The CheckedChanged handler is already wired by InitializeComponent, so going from
            // unchecked to checked runs it here: it enables the spinner and starts the timer
            // before the interval below is applied.
            m_chbDelay.Checked = true;
            // Minimum and Maximum are set before Value because NumericUpDown rejects a Value
            // outside its current range, and its default Maximum is 100.
            m_numDelay.Minimum = R_DELAY.Min;
            m_numDelay.Maximum = R_DELAY.Max;
            m_numDelay.Value = R_DELAY.Default;
            // Subscribed only after the initial Value is set, so that value bypasses validation
            // and notification; the interval is therefore copied by hand on the next line.
            m_numDelay.TextChanged += new EventHandler(m_numDelay_TextChanged);
            m_timerImageDelay.Interval = R_DELAY.Default;
        }

        void m_numDelay_TextChanged(object sender, EventArgs e)
        {
            // The label is passed with colons and spaces trimmed from both ends, e.g. "Delay
            // (ms):" becomes "Delay (ms)".
            bool valid = CyTunerGuiHelper.ValidateNumeric(m_numDelay, (int)m_numDelay.Minimum, (int)m_numDelay.Maximum, m_chbDelay.Text.Trim(':',' '), m_errorProvider);
            int value;
            // The interval changes only when the text both parses as an int and passes validation;
            // otherwise the timer keeps its previous interval.
            if (int.TryParse(m_numDelay.Text, out value))
            {
                if (valid)
                {
                    m_timerImageDelay.Interval = value;
                    NotifyPropertyChanged("DelayInterval");
                }
            }
        }

        public void SetImage(CyEGestureId gesture)
        {
            // NoGesture and NonValidParameter leave the current picture as it is, while an
            // identifier with no case clears it.
            switch (gesture)
            {
                case CyEGestureId.SingleClick: m_gestureImage.Image = GestureImages.OneFingerSingleClick; break;
                case CyEGestureId.DoubleClick: m_gestureImage.Image = GestureImages.OneFingerDoubleClick; break;
                case CyEGestureId.ClickAndDrag: m_gestureImage.Image = GestureImages.OneFingerClickDrag; break;
                case CyEGestureId.TwoFingerClick: m_gestureImage.Image = GestureImages.TwoFingerSingleClick; break;
                case CyEGestureId.ZoomIn: m_gestureImage.Image = GestureImages.TwoFingerZoomIn; break;
                case CyEGestureId.ZoomOut: m_gestureImage.Image = GestureImages.TwoFingerZoomOut; break;
                case CyEGestureId.FlickNorth: m_gestureImage.Image = GestureImages.OneFingerFlickUp; break;
                case CyEGestureId.FlickNorthEast: m_gestureImage.Image = GestureImages.OneFingerFlickUpRight; break;
                case CyEGestureId.FlickEast: m_gestureImage.Image = GestureImages.OneFingerFlickRight; break;
                case CyEGestureId.FlickSouthEast: m_gestureImage.Image = GestureImages.OneFingerFlickDownRight; break;
                case CyEGestureId.FlickSouth: m_gestureImage.Image = GestureImages.OneFingerFlickDown; break;
                case CyEGestureId.FlickSouthWest: m_gestureImage.Image = GestureImages.OneFingerFlickDownLeft; break;
                case CyEGestureId.FlickWest: m_gestureImage.Image = GestureImages.OneFingerFlickLeft; break;
                case CyEGestureId.FlickNorthWest: m_gestureImage.Image = GestureImages.OneFingerFlickUpLeft; break;
                case CyEGestureId.TouchDown: m_gestureImage.Image = GestureImages.OneFingerTouchdown; break;
                case CyEGestureId.LiftOff: m_gestureImage.Image = GestureImages.OneFingerLiftOff; break;
                case CyEGestureId.RotateCW: m_gestureImage.Image = GestureImages.OneFingerRotateCW; break;
                case CyEGestureId.RotateCCW: m_gestureImage.Image = GestureImages.OneFingerRotateCCW; break;
                case CyEGestureId.OneFingerScrollNorth: m_gestureImage.Image = GestureImages.OneFingerScrollUp; break;
                case CyEGestureId.OneFingerScrollEast: m_gestureImage.Image = GestureImages.OneFingerScrollRight; break;
                case CyEGestureId.OneFingerScrollSouth: m_gestureImage.Image = GestureImages.OneFingerScrollDown; break;
                case CyEGestureId.OneFingerScrollWest: m_gestureImage.Image = GestureImages.OneFingerScrollLeft; break;
                case CyEGestureId.TwoFingerScrollNorth: m_gestureImage.Image = GestureImages.TwoFingerScrollUp; break;
                case CyEGestureId.TwoFingerScrollEast: m_gestureImage.Image = GestureImages.TwoFingerScrollRight; break;
                case CyEGestureId.TwoFingerScrollSouth: m_gestureImage.Image = GestureImages.TwoFingerScrollDown; break;
                case CyEGestureId.TwoFingerScrollWest: m_gestureImage.Image = GestureImages.TwoFingerScrollLeft; break;
                case CyEGestureId.InertialOneFingerScrollNorth: m_gestureImage.Image = GestureImages.OneFingerScrollInertialUp; break;
                case CyEGestureId.InertialOneFingerScrollEast: m_gestureImage.Image = GestureImages.OneFingerScrollInertialRight; break;
                case CyEGestureId.InertialOneFingerScrollSouth: m_gestureImage.Image = GestureImages.OneFingerScrollInertialDown; break;
                case CyEGestureId.InertialOneFingerScrollWest: m_gestureImage.Image = GestureImages.OneFingerScrollInertialLeft; break;
                case CyEGestureId.InertialTwoFingerScrollNorth: m_gestureImage.Image = GestureImages.TwoFingerScrollInertialUp; break;
                case CyEGestureId.InertialTwoFingerScrollEast: m_gestureImage.Image = GestureImages.TwoFingerScrollInertialRight; break;
                case CyEGestureId.InertialTwoFingerScrollSouth: m_gestureImage.Image = GestureImages.TwoFingerScrollInertialDown; break;
                case CyEGestureId.InertialTwoFingerScrollWest: m_gestureImage.Image = GestureImages.TwoFingerScrollInertialLeft; break;
                case CyEGestureId.LeftEdgeSwipe: m_gestureImage.Image = GestureImages.OneFingerEdgeSwipeLeft; break;
                case CyEGestureId.RightEdgeSwipe: m_gestureImage.Image = GestureImages.OneFingerEdgeSwipeRight; break;
                case CyEGestureId.TopEdgeSwipe: m_gestureImage.Image = GestureImages.OneFingerEdgeSwipeTop; break;
                case CyEGestureId.BottomEdgeSwipe: m_gestureImage.Image = GestureImages.OneFingerEdgeSwipeBottom; break;
                case CyEGestureId.UnrecognizedGesture: m_gestureImage.Image = GestureImages.UnrecognizedGesture; break;
                case CyEGestureId.NoGesture:
                case CyEGestureId.NonValidParameter:
                    break;
                default:
                    m_gestureImage.Image = null;
                    break;
            }
            // Stopping and restarting resets the countdown, so the picture is cleared one full
            // interval after the latest gesture. NonValidParameter also restarts it, but NoGesture
            // does not.
            if(m_chbDelay.Checked && (gesture != CyEGestureId.NoGesture))
            {
                if (m_timerImageDelay.Enabled)
                    m_timerImageDelay.Stop();
                m_timerImageDelay.Start();
            }
        }

        public void ClearImage()
        {
            m_gestureImage.Image = null;
        }

        /// <summary>
        /// Stopping first makes the timer one-shot: each Start in SetImage clears the picture once.
        /// </summary>
        void m_timerImageDelay_Tick(object sender, System.EventArgs e)
        {
            m_timerImageDelay.Stop();
            ClearImage();
        }

        void m_chbDelay_CheckedChanged(object sender, EventArgs e)
        {
            m_numDelay.Enabled = m_chbDelay.Checked;
            // Turning the delay on starts the timer even without a new gesture, so a picture
            // already shown is cleared after one interval. Turning it off leaves the picture until
            // another gesture replaces it.
            if (m_chbDelay.Checked)
            {
                if (!m_timerImageDelay.Enabled)
                    m_timerImageDelay.Start();
            }
            else
            {
                if (m_timerImageDelay.Enabled)
                    m_timerImageDelay.Stop();
            }
            NotifyPropertyChanged("DelayEnabled");
        }

        public CapSense.Tuner.Preferences.CyGestureMonitorPreferences GetPreferences()
        {
            // The spinner's decimal Value is cast to int, which is lossless for whole-number
            // values in the spinner's range.
            return new Tuner.Preferences.CyGestureMonitorPreferences()
            {
                DelayEnabled = m_chbDelay.Checked,
                DelayInterval = (int)m_numDelay.Value
            };
        }

        public void SetPreferences(CapSense.Tuner.Preferences.CyGestureMonitorPreferences preferences)
        {
            // Setting Checked runs the CheckedChanged handler when the state actually changes,
            // which starts or stops the timer and raises "DelayEnabled".
            m_chbDelay.Checked = preferences.DelayEnabled;
            // A value outside the spinner's Minimum..Maximum makes NumericUpDown throw
            // ArgumentOutOfRangeException. A value that changes the displayed text goes through
            // the TextChanged handler, updating the timer interval.
            m_numDelay.Value = preferences.DelayInterval;
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers, as during construction, nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override void Dispose(bool disposing)
        {
            // The timer and the error provider are created with components as their container, so
            // disposing it also disposes them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The spinner gets no range here; the constructor applies it after this method returns.
        /// The check box and timer handlers are wired here; the spinner's TextChanged is wired in
        /// the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_gbDetectedGesture = new System.Windows.Forms.GroupBox();
            this.m_chbDelay = new System.Windows.Forms.CheckBox();
            this.m_numDelay = new System.Windows.Forms.NumericUpDown();
            this.m_gestureImage = new CapSense.Controls.CyPictureBox();
            this.m_timerImageDelay = new System.Windows.Forms.Timer(this.components);
            this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_gbDetectedGesture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gestureImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_gbDetectedGesture
            // 
            this.m_gbDetectedGesture.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_gbDetectedGesture.Controls.Add(this.m_chbDelay);
            this.m_gbDetectedGesture.Controls.Add(this.m_numDelay);
            this.m_gbDetectedGesture.Controls.Add(this.m_gestureImage);
            this.m_gbDetectedGesture.Location = new System.Drawing.Point(0, 0);
            this.m_gbDetectedGesture.Margin = new System.Windows.Forms.Padding(0);
            this.m_gbDetectedGesture.Name = "m_gbDetectedGesture";
            this.m_gbDetectedGesture.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.m_gbDetectedGesture.Size = new System.Drawing.Size(444, 262);
            this.m_gbDetectedGesture.TabIndex = 1;
            this.m_gbDetectedGesture.TabStop = false;
            this.m_gbDetectedGesture.Text = "Detected Gesture";
            // 
            // m_chbDelay
            // 
            this.m_chbDelay.AutoSize = true;
            this.m_chbDelay.Location = new System.Drawing.Point(9, 20);
            this.m_chbDelay.Name = "m_chbDelay";
            this.m_chbDelay.Size = new System.Drawing.Size(78, 17);
            this.m_chbDelay.TabIndex = 0;
            this.m_chbDelay.Text = "Delay (ms):";
            this.m_chbDelay.UseVisualStyleBackColor = true;
            this.m_chbDelay.CheckedChanged += new System.EventHandler(this.m_chbDelay_CheckedChanged);
            // 
            // m_numDelay
            // 
            this.m_numDelay.Location = new System.Drawing.Point(92, 19);
            this.m_numDelay.Name = "m_numDelay";
            this.m_numDelay.Size = new System.Drawing.Size(46, 20);
            this.m_numDelay.TabIndex = 1;
            // 
            // m_gestureImage
            // 
            this.m_gestureImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_gestureImage.Location = new System.Drawing.Point(2, 16);
            this.m_gestureImage.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.m_gestureImage.Name = "m_gestureImage";
            this.m_gestureImage.Size = new System.Drawing.Size(440, 243);
            this.m_gestureImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_gestureImage.TabIndex = 0;
            this.m_gestureImage.TabStop = false;
            // 
            // m_timerImageDelay
            // 
            this.m_timerImageDelay.Tick += new System.EventHandler(this.m_timerImageDelay_Tick);
            // 
            // m_errorProvider
            // 
            this.m_errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_errorProvider.ContainerControl = this;
            // 
            // CyGestureMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_gbDetectedGesture);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CyGestureMonitor";
            this.Size = new System.Drawing.Size(444, 252);
            this.m_gbDetectedGesture.ResumeLayout(false);
            this.m_gbDetectedGesture.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gestureImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
