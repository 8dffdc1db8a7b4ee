using System;
using System.Drawing;

namespace LIN_v1_30
{
    /// <summary>
    /// Object that can be rendered to a bitmap.
    /// </summary>
    public interface ICyPrintable
    {
        /// <summary>
        /// Size of the output the bitmap is rendered to.
        /// </summary>
        SizeF GetPrintableSize();
        void Print(out Bitmap bitmap, bool grayScale);
    }
}
