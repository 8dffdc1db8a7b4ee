/*
 * A user control that shows a text label in a 75-pixel panel docked at the left, with an image box
 * filling the remaining width. Callers set the text through SetLabel and the picture through
 * SetImage.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Controls
{
    /// <summary>
    /// Custom UserControl to show a gesture label with its image.
    /// </summary>
    public class CyGestureControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_gestureLabel;
        private CyPictureBox m_gestureImage;
        private System.Windows.Forms.Panel m_pnlText;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CyGestureControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null label hides the label and clears its text; any other string, including an empty
        /// one, makes it visible.
        /// </summary>
        public void SetLabel(string label)
        {
            if (label != null)
            {
                m_gestureLabel.Visible = true;
                m_gestureLabel.Text = label;
            }
            else
            {
                m_gestureLabel.Visible = false;
                m_gestureLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// The picture box uses Zoom mode, so the image is scaled to fit while keeping its
        /// proportions.
        /// </summary>
        public void SetImage(Image image)
        {
            m_gestureImage.Image = image;
        }

        /// <summary>
        /// Dispose object.
        /// </summary>
        /// <param name="disposing">
        /// Disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            m_gestureLabel = new System.Windows.Forms.Label();
            m_gestureImage = new CyPictureBox();
            m_pnlText = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(m_gestureImage)).BeginInit();
            m_pnlText.SuspendLayout();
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
            ((System.ComponentModel.ISupportInitialize)(m_gestureImage)).EndInit();
            m_pnlText.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
