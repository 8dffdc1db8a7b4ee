/*
 * Color helpers: InvertColor returns Navy when R+G+B exceeds 254, else White; IsColorEqual also
 * matches equal ARGB values, since Color equality compares names too.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace LIN_v5_0 {
    public class CyDrawing
    {
        public static Color InvertColor(Color colorIn)
        {
            if ((colorIn.R + colorIn.G + colorIn.B) > 254)
                return Color.Navy;
            else
                return Color.White;
        }

        public static bool IsColorEqual(Color color1, Color color2)
        {
            if (color1 == color2 || color1.ToArgb() == color2.ToArgb())
                return true;
            else
                return false;
        }
    }
}
