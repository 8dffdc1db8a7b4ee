/*
 * A panel that shows an image to the left of an auto-sizing label, with both centred vertically.
 * Each setter that changes content or limits calls UpdatePosition, which sets the panel height
 * from the label and places both children. OnResize first caps the label to the width left of it
 * and to MaxLabelHeight, so long text wraps, and then lays out again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Controls
{
    internal class CyInfoPanel : Panel
    {
        private PictureBox m_image;
        private Label m_label;

        /// <summary>
        /// Used both as the image's left margin and as the gap between the image and the label.
        /// </summary>
        private int m_imageX = 5;
        private int m_minHeight = 32;
        private int m_maxLabelHeight = 80;

        public CyInfoPanel()
        {
            InitializeComponent();
            
            // Set after InitializeComponent, because the Image setter uses m_image and lays out
            // the panel.
            Image = ResourceGen.InfoIcon;
        }
        
        //////////////////////////////////////////////////////////////////////////
        // Properties
        //////////////////////////////////////////////////////////////////////////
        public Image Image
        {
            get { return m_image.Image; }
            set
            {
                m_image.Image = value;
                UpdatePosition();
            }
        }
        
        public int ImageX
        {
            get { return m_imageX; }
            // Unlike the other setters, this does not lay out again; the new value applies at the
            // next UpdatePosition.
            set { m_imageX = value; }
        }

        public String LabelText
        {
            get { return m_label.Text; }
            set
            {
                m_label.Text = value;
                UpdatePosition();
            }
        }

        public int MinHeight
        {
            get { return m_minHeight; }
            set
            {
                m_minHeight = value;
                UpdatePosition();
            }
        }

        public int MaxLabelHeight
        {
            get { return m_maxLabelHeight; }
            set
            {
                m_maxLabelHeight = value;
                UpdatePosition();
            }
        }

        private void InitializeComponent()
        {

            this.SuspendLayout();

            // create image
            m_image = new PictureBox();
            m_image.SizeMode = PictureBoxSizeMode.AutoSize;

            // create label
            m_label = new Label();
            m_label.AutoSize = true;

            // add controls
            Controls.Add(m_image);
            Controls.Add(m_label);

            this.ResumeLayout(false);
        }

        //////////////////////////////////////////////////////////////////////////
        // UpdatePosition
        //////////////////////////////////////////////////////////////////////////
        private void UpdatePosition()
        {
            // Label height plus 10 pixels, but never below m_minHeight; e.g. a 15-pixel label
            // gives 25, raised to the default 32, while a 40-pixel label gives 50.
            Height = Math.Max(m_label.Height + 10, m_minHeight);

            // set image position
            m_image.Left = m_imageX;
            // Centres the image; e.g. panel height 32 and image height 16 give top 8.
            m_image.Top = (Height - m_image.Height) / 2;

            // set label position
            m_label.Left = m_imageX + m_image.Width + m_imageX;
            // The label starts after the margin, the image and the same margin again, e.g. 5 + 16
            // + 5 = 26, and is centred like the image.
            m_label.Top = (Height - m_label.Height) / 2;
        }

        //////////////////////////////////////////////////////////////////////////
        // Event
        //////////////////////////////////////////////////////////////////////////
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
           
            int maxWidth = Width - m_label.Left;
            m_label.MaximumSize = new Size(maxWidth, m_maxLabelHeight);

            UpdatePosition();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Layout is refreshed only when the panel becomes visible, not when it is hidden.
            if (Visible)
            {
                UpdatePosition();
            }
        }
    }
}
