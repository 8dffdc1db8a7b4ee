/*
 * Bitmap effects used by the snapshot tooltip. The right-edge fade changes alpha pixel by pixel
 * and edits its argument in place. The transparency remap and the gray-scale conversion draw
 * through GDI+ ImageAttributes into new bitmaps. SplitBitmap draws one bitmap onto another. Two
 * private helpers derive a randomly shifted colour that avoids an exclusion list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace LIN_v1_30
{
    public class CyImaging
    {
        /// <summary>
        /// Walks the rightmost width columns from left to right. Alpha starts at 255 and drops by
        /// one per column, stopping at 0. Example: a 100-wide bitmap with width 60 starts at column
        /// 40 with alpha 255 and ends at column 99 with alpha 196. A width larger than the bitmap
        /// starts at column 0.
        /// </summary>
        public static void FadeBitmapRightSide(ref Bitmap bitmap, int width)
        {
            // Null or empty bitmaps are left as they are.
            if (bitmap == null ||
                bitmap.Size.Width == 0 ||
                bitmap.Size.Height == 0)
            {
                return;
            }
            int alpha = 255;
            int X = Math.Max(0, bitmap.Width - width);
            for (int x = X; x < bitmap.Width; x++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    Color newC = Color.FromArgb(alpha, c.R, c.G, c.B);
                    bitmap.SetPixel(x, y, newC);
                }
                if (alpha > 0)
                {
                    alpha--;
                }
            }
        }

        /// <summary>
        /// Draws bitmap2 at bitmap1's origin and returns bitmap1 itself, so the first argument is
        /// changed.
        /// </summary>
        public static Bitmap SplitBitmap(Bitmap bitmap1, Bitmap bitmap2)
        {
            Graphics g = Graphics.FromImage(bitmap1);
            g.DrawImageUnscaled(bitmap2, 0, 0);
            return bitmap1;
        }

        /// <summary>
        /// Draws the bitmap into a new bitmap of the same size through a remap table. The table
        /// turns pixels of exactly the given colour transparent and keeps every other pixel
        /// unchanged.
        /// </summary>
        public static Bitmap FadeBitmap(Bitmap bitmap, Color color, int threshold)
        {
            if (bitmap == null ||
                bitmap.Size.Width == 0 ||
                bitmap.Size.Height == 0)
            {
                // Null or empty input is returned as is, not copied.
                return bitmap;
            }
            Bitmap transparentBitmap = new Bitmap(bitmap.Width, bitmap.Height);
            Graphics g = Graphics.FromImage(transparentBitmap);
            ColorMap[] colorMap = new ColorMap[1];
            colorMap[0] = new ColorMap();
            colorMap[0].OldColor = color;
            colorMap[0].NewColor = Color.Transparent;
            ImageAttributes attr = new ImageAttributes();
            try
            {
                attr.SetRemapTable(colorMap);
                g.DrawImage(bitmap,
                    new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    0, 0, bitmap.Width, bitmap.Height,
                    GraphicsUnit.Pixel, attr);
            }
            finally
            {
                attr.Dispose();
            }
            g.Dispose();
            return transparentBitmap;
        }

        /// <summary>
        /// Shifts each RGB channel and retries while the result is in excludeColors, up to 10
        /// attempts. Each attempt starts from the previous one, not from the original colour. After
        /// 10 attempts the last colour is returned even if it is excluded.
        /// </summary>
        private Color GetSimilarColor(Random random, ArrayList excludeColors, Color color)
        {
            Color similarColor = color;
            int index = 0;
            do
            {
                int R = GetSimilarColorComponent(random, similarColor.R);
                int G = GetSimilarColorComponent(random, similarColor.G);
                int B = GetSimilarColorComponent(random, similarColor.B);
                index++;
                similarColor = Color.FromArgb(R, G, B);
            }
            while (excludeColors.Contains(similarColor) && (index < 10));
            return similarColor;
        }
        
        private byte GetSimilarColorComponent(Random random, byte colorValue)
        {
            // random.Next(1, 8) yields 1 to 7, so values below 128 are multiplied by 1.01 to 1.07
            // and higher values are divided by the same factor. This moves channels toward the
            // middle. Example: 100 with 5 gives 105; 200 with 5 gives 190.47, truncated to 190.
            if (colorValue < 128)
            {
                colorValue = (byte)(colorValue * (1.0f + ((float)random.Next(1, 8) / 100.0f)));
            }
            else
            {
                colorValue = (byte)(colorValue / (1.0f + ((float)random.Next(1, 8) / 100.0f)));
            }
            return colorValue;
        }

        /// <summary>
        /// Null or empty input is returned unchanged; otherwise the image is drawn into a new
        /// bitmap through a gray-scale ColorMatrix.
        /// </summary>
        public static Bitmap GrayScaleBitmap(Bitmap bitmap)
        {
            if (bitmap == null ||
                bitmap.Size.Width == 0 ||
                bitmap.Size.Height == 0)
            {
                return bitmap;
            }
            
            Bitmap grayBitmap = new Bitmap(bitmap.Width, bitmap.Height);
            Graphics g = Graphics.FromImage(grayBitmap);
            // Each row weights one input channel: R by 0.3, G by 0.59 and B by 0.11. Every output
            // colour gets the same sum, and alpha is kept. Example: pure red (255, 0, 0) becomes
            // about (76, 76, 76).
            ColorMatrix matrix = new ColorMatrix(
               new float[][] 
                  {
                     new float[] {.3f, .3f, .3f, 0, 0},
                     new float[] {.59f, .59f, .59f, 0, 0},
                     new float[] {.11f, .11f, .11f, 0, 0},
                     new float[] {0, 0, 0, 1, 0},
                     new float[] {0, 0, 0, 0, 1}
                  });

            ImageAttributes attr = new ImageAttributes();
            try
            {
                attr.SetColorMatrix(matrix);
                g.DrawImage(bitmap,
                   new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                   0, 0, bitmap.Width, bitmap.Height,
                   GraphicsUnit.Pixel, attr);
            }
            finally
            {
                attr.Dispose();
            }
            g.Dispose();
            return grayBitmap;
        }
    }
}
