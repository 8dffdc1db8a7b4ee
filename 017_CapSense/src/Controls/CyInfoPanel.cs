/*
 * A panel that shows an image at the left with an auto-sized label beside it, both centred
 * vertically. Setting the image, text, minimum height or maximum label height calls
 * UpdatePosition. UpdatePosition resizes the panel to fit the label and then lays out both
 * children again. A resize also caps the label's width at the space to the right of its left edge,
 * so long text wraps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Controls
{
	// Used to show an Information image or message.
	internal class CyInfoPanel : Panel
	{
		#region Private Members

		// Internal Variables
		private PictureBox m_image;
		private Label m_label;
		private int m_imageX = 5;
		private int m_minHeight = 32;
		private int m_maxLabelHeight = 80;

		#endregion


		#region Construction

		public CyInfoPanel()
		{
			InitializeComponent();
			Image = Images.Info; // base class image is never used by default
		}

		#endregion


		#region Public Properties

		// Informational image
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
			set { m_imageX = value; }
		}

		// Informational message
		public string LabelText
		{
			get { return m_label.Text; }
			set
			{
				m_label.Text = value;
				UpdatePosition();
			}
		}

		// Minimum height of panel
		public int MinHeight
		{
			get { return m_minHeight; }
			set
			{
				m_minHeight = value;
				UpdatePosition();
			}
		}

		// Maximum height of Informational message
		public int MaxLabelHeight
		{
			get { return m_maxLabelHeight; }
			set
			{
				m_maxLabelHeight = value;
				UpdatePosition();
			}
		}

		#endregion


		#region Internal Methods

		private void InitializeComponent()
		{
			this.SuspendLayout();

			m_image = new PictureBox();
			m_image.SizeMode = PictureBoxSizeMode.AutoSize;

			m_label = new Label();
			m_label.AutoSize = true;

			this.Controls.Add(m_image);
			this.Controls.Add(m_label);

			this.ResumeLayout(false);
		}

		private void UpdatePosition()
		{
			// The height is the label's height plus 10 pixels, but never less than MinHeight. For
			// example, a 13-pixel label with MinHeight 32 gives a height of 32, because 23 is
			// below 32.
			this.Height = Math.Max(m_label.Height + 10, m_minHeight);
			m_image.Left = m_imageX;
			m_image.Top = (this.Height - m_image.Height) / 2;
			// ImageX is used twice: as the image's left margin and as the gap between the image
			// and the label.
			m_label.Left = m_imageX + m_image.Width + m_imageX;
			m_label.Top = (this.Height - m_label.Height) / 2;
		}

		#endregion


		#region Event Handlers

		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			int maxWidth = this.Width - m_label.Left;
			// The label grows no taller than MaxLabelHeight.
			m_label.MaximumSize = new Size(maxWidth, m_maxLabelHeight);
			UpdatePosition();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (this.Visible)
			{
				UpdatePosition();
			}
		}

		#endregion
	}
}

/* [] END OF FILE */
