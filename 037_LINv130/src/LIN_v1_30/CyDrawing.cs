/*
 * Colour helpers: a contrasting colour chosen from brightness, and an equality test based on ARGB
 * values.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace LIN_v1_30
{
    public class CyDrawing
    {
        public static Color InvertColor(Color colorIn)
        {
            // A sum above 254 (for example 100 + 100 + 60 = 260) gives Navy; darker colours give
            // White.
            if (colorIn.R + colorIn.G + colorIn.B > 254)
            {
                return Color.Navy;
            }
            return Color.White;
        }

        public static bool IsColorEqual(Color color1, Color color2)
        {
            // Color == also compares the colour name, so ToArgb catches a named colour and an
            // unnamed colour with the same value.
            if ((color1 == color2) || (color1.ToArgb() == color2.ToArgb()))
            {
                return true;
            }
            return false;
        }
    }
}
