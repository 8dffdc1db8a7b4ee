using System;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Tuner.Forms
{
    // Form that displays the Tuner splash screen
    public class CySplashScreenForm : Form
    {
        private Label m_lblStatus;

        public CySplashScreenForm() : base()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();

            this.Icon = TunerImages.TunerIcon;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ControlBox = false;
            this.DoubleBuffered = false;     

            // Set background color to control dark so that when background image is unavailable,
            // the user will not see a black screen or a white screen(best case) that will discomfort 
            // them until the main form shows up
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.BackgroundImage = TunerImages.SplashScreen;
            this.Size = this.BackgroundImage.Size;

            m_lblStatus = new Label();
            m_lblStatus.Text = String.Empty;
            m_lblStatus.Font = new Font("Arial", 10);
            m_lblStatus.AutoSize = true;
            m_lblStatus.BackColor = Color.Transparent;
            m_lblStatus.ForeColor = Color.White;
            m_lblStatus.Left = 10;
            m_lblStatus.Top = this.Size.Height - m_lblStatus.Height - m_lblStatus.Left;

            Controls.Add(m_lblStatus);

            ResumeLayout();

            // Needed to make sure the splash screen paints before the 
            // TunerForm is loaded
            this.CreateHandle();
        }

        /// <summary>
        /// Set the text of the loading splash screen.
        /// </summary>
        /// <param name="msg">The string that describes what the tuner is currently loading</param>
        public void SetStatusMessage(string msg)
        {
            m_lblStatus.Text = msg;
        }

        /// <summary>
        /// A close that reports UserClosing is cancelled, so the splash stays up; closes with any
        /// other reason go through.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }

            base.OnFormClosing(e);
        }
    }
}
