/*
 * A PictureBox that turns on anti-aliasing, high-quality bicubic interpolation and high-quality
 * compositing before the base class paints the image.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CapSense.Controls
{
	public class CyPictureBox : PictureBox
	{
		#region Overridden Methods

		protected override void OnPaint(PaintEventArgs args)
		{
			args.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			args.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			args.Graphics.CompositingQuality = CompositingQuality.HighQuality;

			base.OnPaint(args);
		}

		#endregion
	}
}
