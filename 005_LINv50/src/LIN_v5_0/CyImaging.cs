/*
 * Static bitmap effects for tooltip snapshots. Color-to-transparent remapping and grayscale draw
 * into a new bitmap through ImageAttributes, the right-edge fade edits pixels in place, and
 * SplitBitmap lays one bitmap over another. Two private helpers make slightly varied colors.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Drawing.Printing;
using System.Drawing.Text;

namespace LIN_v5_0
{
    public class CyImaging
    {
        /// <summary>
        /// Sets alpha on the last width columns, starting at 255 and dropping by one per column
        /// down to 0. For example, a 100-pixel-wide bitmap with width 60 gets alpha 255 at x=40 and
        /// 196 at x=99. A width larger than the bitmap starts at column 0; null or empty bitmaps
        /// are left alone.
        /// </summary>
        public static void FadeBitmapRightSide(ref Bitmap bitmap, int width)
        {
            if (bitmap == null || bitmap.Size.Width == 0 || bitmap.Size.Height == 0)
                return;

            int alpha = 255;
            int startX = Math.Max(0, bitmap.Width - width);

            for (int i = startX; i < bitmap.Width; i++)
            {
                for (int j = 0; j < bitmap.Height; j++)
                {
                    Color c = bitmap.GetPixel(i, j);
                    Color trans = Color.FromArgb(alpha, c);
                    bitmap.SetPixel(i, j, trans);
                }

                if (alpha > 0)
                    alpha--;
            }
        }

        /// <summary>
        /// Draws bitmap2 onto bitmap1 at the origin and returns bitmap1 itself, so the first
        /// argument is changed.
        /// </summary>
        public static Bitmap SplitBitmap(Bitmap bitmap1, Bitmap bitmap2)
        {
            Graphics g = Graphics.FromImage(bitmap1);
            g.DrawImageUnscaled(bitmap2, 0, 0);

            return bitmap1;
        }

        /// <summary>
        /// Returns a new bitmap in which only pixels exactly equal to color become transparent;
        /// null or empty input comes back unchanged.
        /// </summary>
        public static Bitmap FadeBitmap(Bitmap bitmap, Color color, int threshold)
        {
            if (bitmap == null || bitmap.Size.Width == 0 || bitmap.Size.Height == 0)
                return bitmap;

            Bitmap bitmap2 = new Bitmap(bitmap.Width, bitmap.Height);

            Graphics g = Graphics.FromImage(bitmap2);

            ColorMap[] colorMap = new ColorMap[1];
            colorMap[0] = new ColorMap();
            colorMap[0].OldColor = color;
            colorMap[0].NewColor = Color.Transparent;            

            using (ImageAttributes attr = new ImageAttributes())
            {
                attr.SetRemapTable(colorMap);

                g.DrawImage(bitmap,
                    new Rectangle(0, 0, bitmap.Width, bitmap.Height), 
                    0, 0, bitmap.Width, bitmap.Height,
                    GraphicsUnit.Pixel,
                    attr);
            }

            g.Dispose();

            return bitmap2;
        }

        /// <summary>
        /// Makes a new variant of the last color on each pass, up to 10 times, until one is not in
        /// excludeColors; after 10 tries the last variant is returned even if it is excluded.
        /// </summary>
        private Color GetSimilarColor(Random random, ArrayList excludeColors, Color color)
        {
            Color similarColor = color;
            int iterations = 0;

            // try to get a similar color but not in exclude collection
            // Max count of tring is 10
            do
            {
                byte R = GetSimilarColorComponent(random, similarColor.R);
				byte G = GetSimilarColorComponent(random, similarColor.G);
				byte B = GetSimilarColorComponent(random, similarColor.B);

                // get color
                similarColor = Color.FromArgb(R, G, B);
                iterations++;
            }
            while (excludeColors.Contains(similarColor) && iterations < 10);

            return similarColor;
        }

        /// <summary>
        /// Moves a component toward the middle by 1 to 7 percent: values below 128 are multiplied
        /// and the rest divided; with 5 percent, 100 gives 105 and 200 gives 190, and 0 stays 0.
        /// </summary>
        private byte GetSimilarColorComponent(Random random, byte colorValue)
        {
			if (colorValue < 128)
			{
				colorValue = (byte)(colorValue * (1f + (float)random.Next(1, 8)/100));
			}
			else
			{
				colorValue = (byte)(colorValue / (1f + (float)random.Next(1, 8)/100));
			}
             
            return colorValue;
        }

        public static Bitmap GrayScaleBitmap(Bitmap bitmap)
        {
            if (bitmap == null || bitmap.Size.Width == 0 || bitmap.Size.Height == 0)
                return bitmap;

            Bitmap bitmap2 = new Bitmap(bitmap.Width, bitmap.Height);

            Graphics g = Graphics.FromImage(bitmap2);
            // Each output channel is 0.3R + 0.59G + 0.11B and alpha passes through, so pure red
            // becomes a gray of about 76 in every channel.
            ColorMatrix m = new ColorMatrix(
                new float[][] {
                    new float[] {0.3f, 0.3f, 0.3f, 0, 0},
                    new float[] {0.59f, 0.59f, 0.59f, 0, 0},
                    new float[] {0.11f, 0.11f, 0.11f, 0, 0},
                    new float[] {0, 0, 0, 1, 0},
                    new float[] {0, 0, 0, 0, 1}
                });

            using (ImageAttributes attr = new ImageAttributes())
            {
                attr.SetColorMatrix(m);

                g.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0,
                    bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attr);
            }

            g.Dispose();

            return bitmap2;
        }
    }
}
