using System.Drawing;


namespace LIN_v5_0
    {
/// <summary>
/// Interface defines possibility of printable or not object. Must be implemented in all classes 
/// of visual elements.
/// When this flag is set then export operation can be done.
/// </summary>
public interface ICyPrintable
{
    /// <summary>
    /// Return size of printable part of object
    /// </summary>
    /// <returns>
    /// Size (SizeF) of object.
    /// </returns>
    SizeF GetPrintableSize();
    /// <summary>
    /// Prints object into bitmap.
    /// Bitmap can be white with black contents or be as usual.
    /// </summary>
    /// <param name="bitmap">
    /// Bitmap reference. 
    /// </param>
    /// <param name="grayScale">
    /// true - draws as gray-scale image, false - as usual.
    /// </param>
    void Print(out Bitmap bitmap, bool grayScale);
}
    
    }
