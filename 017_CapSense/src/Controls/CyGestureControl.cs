/*
 * Shows a text label in a left-docked panel beside a picture that fills the rest of the control.
 * Callers set the text with SetLabel and the picture with SetImage; both write to child controls
 * that the constructor creates through InitializeComponent, so neither can be called before
 * construction finishes. Passing null text hides the label.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Controls
{
    /// <summary>
    /// Provide custom UI to CSDGesture Module.
    /// </summary>
    public class CyGestureControl : UserControl
    {
        /// <summary>
        /// Public constructor.
        /// </summary>
        public CyGestureControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Sets the gesture label text; hides the label when the text is null.
        /// </summary>
        /// <param name="label">The label text.</param>
        public void SetLabel(string label)
        {
            if (label != null)
            {
                this.m_gestureLabel.Visible = true;
                this.m_gestureLabel.Text = label;
            }
            else
            {
                this.m_gestureLabel.Visible = false;
                // The text is cleared as well as hidden, so no earlier gesture name stays in the
                // label.
                this.m_gestureLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// Sets the gesture image.
        /// </summary>
        /// <param name="image">The image to show.</param>
        public void SetImage(Image image)
        {
            // The image is shown using the Zoom size mode set in InitializeComponent.
            this.m_gestureImage.Image = image;
        }

        /// <summary>
        /// Dispose everything.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private Label m_gestureLabel;
        private CyPictureBox m_gestureImage;
        private Panel m_pnlText;

        /// <summary>
        /// The image is added before the panel. Docking lays controls out in reverse order of
        /// adding, so the left-docked panel takes its strip first and the image fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_gestureLabel = new System.Windows.Forms.Label();
            this.m_gestureImage = new CapSense.Controls.CyPictureBox();
            this.m_pnlText = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.m_gestureImage)).BeginInit();
            this.m_pnlText.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_gestureLabel
            // 
            this.m_gestureLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_gestureLabel.Location = new System.Drawing.Point(0, 0);
            this.m_gestureLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_gestureLabel.Name = "m_gestureLabel";
            this.m_gestureLabel.Size = new System.Drawing.Size(75, 148);
            this.m_gestureLabel.TabIndex = 0;
            this.m_gestureLabel.Text = "Gesture";
            this.m_gestureLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_gestureImage
            // 
            this.m_gestureImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_gestureImage.Location = new System.Drawing.Point(75, 0);
            this.m_gestureImage.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_gestureImage.Name = "m_gestureImage";
            this.m_gestureImage.Size = new System.Drawing.Size(184, 148);
            this.m_gestureImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_gestureImage.TabIndex = 1;
            this.m_gestureImage.TabStop = false;
            // 
            // m_pnlText
            // 
            this.m_pnlText.Controls.Add(this.m_gestureLabel);
            this.m_pnlText.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_pnlText.Location = new System.Drawing.Point(0, 0);
            this.m_pnlText.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pnlText.Name = "m_pnlText";
            this.m_pnlText.Size = new System.Drawing.Size(75, 148);
            this.m_pnlText.TabIndex = 2;
            // 
            // CyGestureControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_gestureImage);
            this.Controls.Add(this.m_pnlText);
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "CyGestureControl";
            this.Size = new System.Drawing.Size(259, 148);
            ((System.ComponentModel.ISupportInitialize)(this.m_gestureImage)).EndInit();
            this.m_pnlText.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

}
