/*
 * Bundles the pen, brushes, font and string format used to draw one signal, and lets a property
 * grid show them as nested entries through ExpandableObjectConverter. SetFillColor keeps the name
 * text colour tied to the fill colour.
 */
using System;
using System.Drawing;

using System.ComponentModel;
using System.ComponentModel.Design;


namespace LIN_v5_0
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CySignalAppearance : IDisposable
    {
        #region Properties
        [Description("Pen, used for drawing Signal border")]
        public Pen BorderPen
        {
            get;
            set;
        }

        [Description("Brush, used for Signal fill")]
        public SolidBrush FillBrush
        {
            get;
            set;
        }

        [Description("Font, used for drawing Signal Name")]
        public Font NameFont
        {
            get;
            set;
        }

        [Description("Brush, used for drawing Signal Name")]
        public SolidBrush NameBrush
        {
            get;
            set;
        }

        [Description("StringFormat for drawing Signal Name string")]
        public StringFormat NameFormat
        {
            get;
            set;
        }
        #endregion

        private bool disposed = false;

        public CySignalAppearance()
        {
            // The border uses the shared stock pen from Pens, while the other members are newly
            // created. CyDrawing.InvertColor derives the name text colour from the fill colour,
            // and the text is centred both ways in its rectangle.
            BorderPen = Pens.BlueViolet;
            FillBrush = new SolidBrush(CySignalDefaults.SignalColor);

            NameFont = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold);
            NameBrush = new SolidBrush(CyDrawing.InvertColor(FillBrush.Color));
            NameFormat = new StringFormat();
            NameFormat.Alignment = StringAlignment.Center;
            NameFormat.LineAlignment = StringAlignment.Center;
        }

        #region Dispose logic
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets the disposed flag on the first call with disposing true; it makes no calls on the
        /// held pen, brushes, font or format.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {

                    this.disposed = true;
                }
            }
        }
        #endregion

        #region Functionality
        /// <summary>
        /// Changes both brushes in place, so every signal that shares this appearance picks up the
        /// new colours at its next draw.
        /// </summary>
        public void SetFillColor(Color color)
        {
            FillBrush.Color = color;
            NameBrush.Color = CyDrawing.InvertColor(color);
        }
        #endregion
    }
}
