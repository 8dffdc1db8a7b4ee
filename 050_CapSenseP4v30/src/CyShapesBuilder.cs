using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Creates shapes for the schematic symbol.
    /// </summary>
    public class CyShapesBuilder : IDisposable
    {
        #region Constants

        /// <summary>
        /// Line outline width.
        /// </summary>
        private const Single LINE_OUTLINE_WIDTH = 0.5f;

        /// <summary>
        /// Rectangle outline width.
        /// </summary>
        private const Single RECT_OUTLINE_WIDTH = 1f;

        /// <summary>
        /// The polygon outline width.
        /// </summary>
        private const Single POLY_OUTLINE_WIDTH = 0.5f;

        /// <summary>
        /// The polygon outline line join.
        /// </summary>
        private const LineJoin POLY_OUTLINE_LINEJOIN = LineJoin.Miter;

        /// <summary>
        /// The header tag.
        /// </summary>
        private const String HEADER_TAG = "header";

        /// <summary>
        /// The title tag.
        /// </summary>
        private const String TITLE_TAG = "title";

        /// <summary>
        /// The body tag.
        /// </summary>
        private const String BODY_TAG = "body";

        /// <summary>
        /// The CapSense header text.
        /// </summary>
        private const String CAPSENSE_HEADER_TEXT = "CapSense";

        /// <summary>
        /// The CapSense_ADC header text.
        /// </summary>
        private const String CAPSENSE_ADC_HEADER_TEXT = "CapSense_ADC";

        /// <summary>
        /// The ADC header text.
        /// </summary>
        private const String ADC_HEADER_TEXT = "ADC_CSD";

        /// <summary>
        /// The CapSense_ADC shift.
        /// </summary>
        private const Int32 CAPSENSE_ADC_LEFT_SHIFT = 18;

        /// <summary>
        /// The ADC bottom shift.
        /// </summary>
        private const Int32 ADC_BOTTOM_SHIFT = 36;

        /// <summary>
        /// The ADC term text.
        /// </summary>
        private const String ADC_TERM_TEXT = "Vin";

        /// <summary>
        /// The ADC body text.
        /// </summary>
        private const String ADC_BODY_TEXT = "ADC";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the creator.
        /// </summary>
        /// <param name="type">
        /// The symbol type.
        /// </param>
        /// <param name="shapeEdit">
        /// The shape edit.
        /// </param>
        public CyShapesBuilder(CyESymbolType type,
                               NorleNo.Extensions.Gde.ICySymbolShapeEdit_v2 shapeEdit)
        {
            // The builder keeps the shape editor it is given; it does not dispose it. Dispose
            // releases only the annotation font.
            m_type = type;
            m_shapeEdit = shapeEdit;
        }
        #endregion

        #region DrawSymbol

        /// <summary>
        /// Draws the schematic symbol.
        /// </summary>
        public void DrawSymbol()
        {
            // Bail out if there is no symbol to draw.
            if (m_type == CyESymbolType.None)
            {
                // With no symbol type, nothing is removed or redrawn, so the existing shapes stay
                // as they are.
                return;
            }

            // Get old shapes bounds.
            var oldHeaderBounds = m_shapeEdit.GetShapeBounds(HEADER_TAG);
            var oldTitleBounds = m_shapeEdit.GetShapeBounds(TITLE_TAG);
            var oldBodyBounds = m_shapeEdit.GetShapeBounds(BODY_TAG);

            // Use old values by default.
            String newHeaderText = CAPSENSE_HEADER_TEXT;
            Color newHeaderColor = CAPSENSE_HEADER_COLOR;

            // Delete old shapes.
            m_shapeEdit.ShapesRemove(HEADER_TAG);
            m_shapeEdit.ShapesRemove(TITLE_TAG);
            m_shapeEdit.ShapesRemove(BODY_TAG);

            // Modify shapes depending on the type of symbol.
            switch (m_type)
            {
                // CapSense_ADC symbol.
                case CyESymbolType.CapSense_ADC:
                    {
                        // Shift the symbol body to the left.
                        oldBodyBounds.X -= CAPSENSE_ADC_LEFT_SHIFT;
                        oldTitleBounds.X -= CAPSENSE_ADC_LEFT_SHIFT;
                        oldHeaderBounds.X -= CAPSENSE_ADC_LEFT_SHIFT;

                        // Widen the symbol body.
                        oldBodyBounds.Width += CAPSENSE_ADC_LEFT_SHIFT;
                        oldTitleBounds.Width += CAPSENSE_ADC_LEFT_SHIFT;
                        oldHeaderBounds.Width += CAPSENSE_ADC_LEFT_SHIFT;

                        // Change the header text.
                        newHeaderText = CAPSENSE_ADC_HEADER_TEXT;
                        newHeaderColor = CAPSENSE_ADC_HEADER_COLOR;
                    }
                    break;

                // ADC symbol.
                case CyESymbolType.ADC:
                    {
                        // Make the body taller.
                        oldBodyBounds.Height += ADC_BOTTOM_SHIFT;

                        // Change the header text.
                        newHeaderText = ADC_HEADER_TEXT;
                        newHeaderColor = ADC_HEADER_COLOR;
                    }
                    break;
            }

            // Draw the header.
            {
                var bounds = oldHeaderBounds;
                // The header rectangle is created before its text, so the text is added on top of
                // it.
                CreateRectangle(bounds, newHeaderColor);
                // The text is centred horizontally and anchored at the top edge of the header
                // bounds (see GetTextLocation).
                CreateAnnotation(newHeaderText, bounds, StringAlignment.Center);
            }

            // Draw the symbol body.
            {
                var bounds = oldBodyBounds;
                // The body uses the adjusted bounds, which include the ADC shift or extra height.
                CreateRectangle(bounds, SYMBOL_BODY_COLOR);
            }
                
            // Add terminal to ADC symbol.
            if (m_type == CyESymbolType.ADC)
            {
                // The terminal arrow's tip at (-21, 6) is where the wire starts. The wire ends at
                // (-6, 6), the first point of the ADC body outline, so the three pieces join end
                // to end.
                CreatePolygon(ADC_TERM_FILL_COLOR, ADC_TERM_OUTLINE_COLOR,
                    ADC_TERM_POINTS);
                CreateAnnotation(ADC_TERM_TEXT, ADC_TERM_TEXT_LOC,
                    StringAlignment.Center, StringAlignment.Near);

                CreateLine(ADC_WIRE_START, ADC_WIRE_END, ADC_WIRE_COLOR);

                // Like the terminal, the body outline repeats its first point at the end to close
                // the shape.
                CreatePolygon(ADC_BODY_FILL_COLOR, ADC_BODY_OUTLINE_COLOR,
                    ADC_BODY_POINTS);
                // Near horizontally and Center vertically: the text starts at x=3 and is centred
                // on y=6, the same height as the wire.
                CreateAnnotation(ADC_BODY_TEXT, ADC_BODY_TEXT_LOCATION,
                    StringAlignment.Near, StringAlignment.Center);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Gets the text location under the given bounds.
        /// </summary>
        /// <param name="bounds">
        /// The shape bounds.
        /// </param>
        /// <param name="horizAlign">
        /// The horizontal alignment.
        /// </param>
        /// <returns>
        /// The location.
        /// </returns>
        private static PointF GetTextLocation(RectangleF bounds,
            StringAlignment horizAlign)
        {
            // Only the X coordinate depends on the alignment; Y is always the top of the bounds.
            // For Left=10 and Right=50, Center gives x=30.
            switch (horizAlign)
            {
                case StringAlignment.Near:
                    return (new PointF(bounds.Left, bounds.Top));

                case StringAlignment.Center:
                    return (new PointF((bounds.Left + bounds.Right) / 2,
                        bounds.Top));

                case StringAlignment.Far:
                    return (new PointF(bounds.Right, bounds.Top));

                default:
                    // StringAlignment has only these three values, so this branch runs only for a
                    // value cast from outside the enum.
                    throw new ArgumentException("horizAlign");
            }
        }

        /// <summary>
        /// Creates the annotation under the given bounds.
        /// </summary>
        /// <param name="text">
        /// The text.
        /// </param>
        /// <param name="bounds">
        /// The shape bounds.
        /// </param>
        /// <param name="horizAlign">
        /// The horizontal alignment.
        /// </param>
        private void CreateAnnotation(String text, RectangleF bounds,
            StringAlignment horizAlign)
        {
            var location = GetTextLocation(bounds, horizAlign);
            // Annotations placed from bounds always hang below the top edge, because the vertical
            // alignment is Near.
            CreateAnnotation(text, location, horizAlign, StringAlignment.Near);
        }

        /// <summary>
        /// Creates the annotation.
        /// </summary>
        /// <param name="text">
        /// The text.
        /// </param>
        /// <param name="location">
        /// The location.
        /// </param>
        /// <param name="horizAlign">
        /// The horizontal alignment.
        /// </param>
        /// <param name="vertAlign">
        /// The vertical alignment.
        /// </param>
        private void CreateAnnotation(String text, PointF location,
            StringAlignment horizAlign,
            StringAlignment vertAlign = StringAlignment.Near)
        {
            var format = new StringFormat();
            format.Alignment = horizAlign;
            format.LineAlignment = vertAlign;

            m_shapeEdit.CreateAnnotation(TAGS, text, location, ANNOTATIONS_FONT,
                format, ANNOTATIONS_COLOR, null, 0f);
        }

        /// <summary>
        /// Creates the line.
        /// </summary>
        /// <param name="p1">
        /// The first point.
        /// </param>
        /// <param name="p2">
        /// The second point.
        /// </param>
        /// <param name="outlineColor">
        /// The outline color.
        /// </param>
        private void CreateLine(PointF p1, PointF p2, Color outlineColor)
        {
            m_shapeEdit.CreateLine(TAGS, p1, p2, outlineColor,
                LINE_OUTLINE_WIDTH);
        }

        /// <summary>
        /// Creates the rectangle.
        /// </summary>
        /// <param name="bounds">
        /// The bounds.
        /// </param>
        /// <param name="fillColor">
        /// The fill color.
        /// </param>
        private void CreateRectangle(RectangleF bounds, Color fillColor)
        {
            // The rectangle has no outline colour, only a fill colour. RECT_OUTLINE_WIDTH is still
            // passed.
            m_shapeEdit.CreateRectangle(TAGS, bounds.Location, bounds.Width,
                bounds.Height, null,  fillColor, null, RECT_OUTLINE_WIDTH);
        }

        /// <summary>
        /// Creates the polygon.
        /// </summary>
        /// <param name="fillColor">
        /// The fill color.
        /// </param>
        /// <param name="outlineColor">
        /// The outline color.
        /// </param>
        /// <param name="points">
        /// The points.
        /// </param>
        private void CreatePolygon(Color fillColor, Color outlineColor, params PointF[] points)
        {
            m_shapeEdit.CreatePolygon(TAGS, fillColor, outlineColor,
                POLY_OUTLINE_WIDTH, POLY_OUTLINE_LINEJOIN, points);
        }

        #endregion

        #region Annotations

        /// <summary>
        /// The tags.
        /// </summary>
        private readonly IEnumerable<String> TAGS = new String[] {  };

        /// <summary>
        /// The annotations color.
        /// </summary>
        private readonly Color ANNOTATIONS_COLOR = Color.Black;

        /// <summary>
        /// The annotations font.
        /// </summary>
        private readonly Font ANNOTATIONS_FONT = new Font(
            FontFamily.GenericSansSerif, 10, FontStyle.Regular,
            GraphicsUnit.Point, (Byte)1, false);

        #endregion

        #region Shapes

        /// <summary>
        /// The CapSense header color.
        /// </summary>
        private readonly Color CAPSENSE_HEADER_COLOR = Color.Pink;

        /// <summary>
        /// The CapSense_ADC header color.
        /// </summary>
        private readonly Color CAPSENSE_ADC_HEADER_COLOR = Color.Pink;

        /// <summary>
        /// The ADC header color.
        /// </summary>
        private readonly Color ADC_HEADER_COLOR = Color.FromArgb(255, 255,
            128);

        /// <summary>
        /// The symbol body color.
        /// </summary>
        private readonly Color SYMBOL_BODY_COLOR = Color.Gainsboro;

        /// <summary>
        /// The ADC terminal fill color.
        /// </summary>
        private readonly Color ADC_TERM_FILL_COLOR = Color.White;

        /// <summary>
        /// The ADC terminal outline color.
        /// </summary>
        private readonly Color ADC_TERM_OUTLINE_COLOR = Color.Navy;

        /// <summary>
        /// The ADC terminal points.
        /// </summary>
        private readonly PointF[] ADC_TERM_POINTS = new PointF[]
        {
            new PointF(-30, 3), new PointF(-24, 3),
            new PointF(-21, 6), new PointF(-24, 9),
            new PointF(-30, 9), new PointF(-30, 3)
        };

        /// <summary>
        /// The ADC terminal location.
        /// </summary>
        private readonly PointF ADC_TERM_TEXT_LOC = new PointF(-24, -9);

        /// <summary>
        /// The ADC wire start.
        /// </summary>
        private readonly PointF ADC_WIRE_START = new PointF(-21, 6);

        /// <summary>
        /// The ADC wire end.
        /// </summary>
        private readonly PointF ADC_WIRE_END = new PointF(-6, 6);

        /// <summary>
        /// The ADC wire color.
        /// </summary>
        private readonly Color ADC_WIRE_COLOR = Color.Navy;

        /// <summary>
        /// The ADC body fill color.
        /// </summary>
        private readonly Color ADC_BODY_FILL_COLOR =
            Color.FromArgb(0, 255, 255);

        /// <summary>
        /// The ADC body outline color.
        /// </summary>
        private readonly Color ADC_BODY_OUTLINE_COLOR = Color.Black;

        /// <summary>
        /// The ADC body points.
        /// </summary>
        private readonly PointF[] ADC_BODY_POINTS = new PointF[]
        {
            new PointF(-6, 6), new PointF(6, 18),
            new PointF(30, 18), new PointF(30, -6),
            new PointF(6, -6), new PointF(-6, 6)
        };

        /// <summary>
        /// The ADC body location.
        /// </summary>
        private readonly PointF ADC_BODY_TEXT_LOCATION = new PointF(3, 6);

        #endregion

        #region Member fields

        /// <summary>
        /// The symbol type.
        /// </summary>
        private readonly CyESymbolType m_type = default(CyESymbolType);

        /// <summary>
        /// The shape editor.
        /// </summary>
        private readonly ICySymbolShapeEdit_v2 m_shapeEdit = null;

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Disposes all unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // The font is the only resource this class creates that needs disposing. The shape
            // editor belongs to the caller.
            ANNOTATIONS_FONT.Dispose();
        }

        #endregion
    }
}
