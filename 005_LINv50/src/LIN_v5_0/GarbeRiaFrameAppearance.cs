/*
 * Creates the pens, brushes, fonts and string formats that a frame is drawn with, using fixed
 * defaults. Each one is a settable property, so a property grid can show and change it. Dispose
 * releases the pens and brushes these properties hold when it is called.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace LIN_v5_0
{
    /// <summary>
    /// The GDI objects used to draw one data frame: border and bit lines, fill, the frame name and
    /// the "Data N" byte captions. Expands in a property grid like CySignalAppearance.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GarbeRiaFrameAppearance : IDisposable
    {
        public Pen BorderPen { get; set; }
        public Pen BitPen { get; set; }
        public SolidBrush FillBrush { get; set; }
        public Font NameFont { get; set; }
        public SolidBrush NameBrush { get; set; }
        public StringFormat NameFormat { get; set; }
        public Font ByteNameFont { get; set; }
        public SolidBrush ByteNameBrush { get; set; }
        public StringFormat ByteNameFormat { get; set; }

        public GarbeRiaFrameAppearance()
        {
            // The border pen is 2 wide, so frame outlines stand out over the 1-wide gray bit
            // lines.
            BorderPen = new Pen(Color.Black, 2);
            BitPen = new Pen(Color.Gray);
            FillBrush = new SolidBrush(Color.White);
            NameFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            NameBrush = new SolidBrush(Color.Black);
            // Frame names are drawn left-aligned and vertically centered, while the byte captions
            // are centered both ways.
            NameFormat = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };
            ByteNameFont = new Font(FontFamily.GenericSerif, 8);
            ByteNameBrush = new SolidBrush(Color.Black);
            ByteNameFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        }

        public void Dispose()
        {
            BorderPen.Dispose();
            BitPen.Dispose();
            FillBrush.Dispose();
            NameBrush.Dispose();
            ByteNameBrush.Dispose();
        }
    }
}
