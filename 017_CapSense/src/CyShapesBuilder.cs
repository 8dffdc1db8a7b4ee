/*
 * Redraws a component catalog symbol through a shape-edit interface. DrawSymbol reads the bounds
 * of the shapes tagged header, title and body, removes those shapes, then draws a colored header
 * holding the component name and a gray body in their place. Depending on the symbol type, it
 * first widens the bounds to the left or lengthens the body. The ADC type also gets a terminal, a
 * wire and a labeled body polygon at fixed coordinates. New shapes get an empty tag set, and the
 * builder owns a font that Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using NorleNo.Extensions.Gde;

namespace CapSense
{
	#region Shape builder for generating the Component Catalog symbol

	public class CyShapesBuilder : IDisposable
	{
		#region Constructor

		/// <summary>
		/// Only stores the type and the editor; nothing is drawn until DrawSymbol is called.
		/// </summary>
		public CyShapesBuilder( CyESymbolType type, ICySymbolShapeEdit_v2 shapeEdit )
		{
			m_type = type;
			m_shapeEdit = shapeEdit;
		}

		#endregion

		#region Public methods

		public void DrawSymbol()
		{
			// With no symbol type the method returns before any shape is removed, so the existing
			// symbol stays as it is.
			if ( m_type == CyESymbolType.None )
				return;

			// The bounds must be read before the ShapesRemove calls below, since those calls
			// discard the shapes they describe.
			var headerBounds = m_shapeEdit.GetShapeBounds( HEADER_TAG );
			var titleBounds  = m_shapeEdit.GetShapeBounds( TITLE_TAG  );
			var bodyBounds   = m_shapeEdit.GetShapeBounds( BODY_TAG   );

			string componentName = CyParameters.GetComponentDisplayName( m_type );
			var headerColor = CAPSENSE_HEADER_COLOR;

			m_shapeEdit.ShapesRemove( HEADER_TAG );
			m_shapeEdit.ShapesRemove( TITLE_TAG  );
			m_shapeEdit.ShapesRemove( BODY_TAG   );

			if ( m_type == CyESymbolType.CapSense_ADC )
			{
				// Moving X left and adding the same amount to Width keeps the right edge fixed.
				// For example, X 0 and Width 100 become X -18 and Width 118, so the right edge
				// stays at 100.
				bodyBounds.X     -= CAPSENSE_ADC_LEFT_SHIFT;
				titleBounds.X    -= CAPSENSE_ADC_LEFT_SHIFT;
				headerBounds.X   -= CAPSENSE_ADC_LEFT_SHIFT;

				bodyBounds.Width     += CAPSENSE_ADC_LEFT_SHIFT;
				titleBounds.Width    += CAPSENSE_ADC_LEFT_SHIFT;
				headerBounds.Width   += CAPSENSE_ADC_LEFT_SHIFT;

				headerColor = CAPSENSE_ADC_HEADER_COLOR;
			}

			else if ( m_type == CyESymbolType.ADC )
			{
				// Only the body grows, by 36 units downward. The header keeps its bounds.
				bodyBounds.Height    += ADC_BOTTOM_SHIFT;
				headerColor = ADC_HEADER_COLOR;
			}

			CreateRectangle( headerBounds, headerColor );
			// The three-argument overload anchors the name at the midpoint of the header's top
			// edge.
			CreateAnnotation( componentName, headerBounds, StringAlignment.Center );
			CreateRectangle( bodyBounds,   SYMBOL_BODY_COLOR );

			//	Draw the ADC specific body
			if ( m_type == CyESymbolType.ADC )
			{
				// The terminal's tip at (-21, 6) is where the wire starts. The wire ends at (-6,
				// 6), which is the left vertex of the ADC body polygon, so the three shapes join.
				CreatePolygon( ADC_TERM_FILL_COLOR, ADC_TERM_OUTLINE_COLOR, ADC_TERM_POINTS );
				CreateAnnotation( ADC_TERM_TEXT, ADC_TERM_TEXT_LOC, StringAlignment.Center, StringAlignment.Near );
				CreateLine( ADC_WIRE_START, ADC_WIRE_END, ADC_WIRE_COLOR );
				CreatePolygon( ADC_BODY_FILL_COLOR, ADC_BODY_OUTLINE_COLOR, ADC_BODY_POINTS );
				CreateAnnotation( ADC_BODY_TEXT, ADC_BODY_TEXT_LOCATION, StringAlignment.Near, StringAlignment.Center );
			}
		}

		/// <summary>
		/// Releases the font shared by every annotation, so no annotation should be created after
		/// this call.
		/// </summary>
		public void Dispose()
		{
			ANNOTATIONS_FONT.Dispose();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Picks the point on the top edge of the bounds that the text aligns to: left corner,
		/// midpoint or right corner. For example, Left 10 and Right 50 with Center give x 30. Any
		/// other alignment value throws.
		/// </summary>
		private static PointF GetTextLocation( RectangleF bounds, StringAlignment horizAlign )
		{
			switch ( horizAlign )
			{
			case StringAlignment.Near:		return new PointF( bounds.Left,                  bounds.Top );
			case StringAlignment.Center:	return new PointF( ( bounds.Left + bounds.Right ) / 2.0F, bounds.Top );
			case StringAlignment.Far:		return new PointF( bounds.Right,                 bounds.Top );

			default:						throw new ArgumentException( "horizAlign" );
			}
		}

		private void CreateAnnotation( string text, RectangleF bounds, StringAlignment horizAlign )
		{
			PointF loc = GetTextLocation( bounds, horizAlign );
			CreateAnnotation( text, loc, horizAlign );
		}

		/// <summary>
		/// vertAlign defaults to Near, which puts the top of the text at location. A new
		/// StringFormat is built for each call.
		/// </summary>
		private void CreateAnnotation( string text, PointF location, StringAlignment horizAlign, StringAlignment vertAlign = StringAlignment.Near )
		{
			var format = new StringFormat();
			format.Alignment     = horizAlign;
			format.LineAlignment = vertAlign;
			m_shapeEdit.CreateAnnotation( TAGS, text, location, ANNOTATIONS_FONT, format, ANNOTATIONS_COLOR, angle: 0.0F );
		}

		private void CreateLine( PointF p1, PointF p2, Color outlineColor )
		{
			m_shapeEdit.CreateLine( TAGS, p1, p2, outlineColor, LINE_OUTLINE_WIDTH );
		}

		private void CreateRectangle( RectangleF bounds, Color fillColor )
		{
			m_shapeEdit.CreateRectangle( TAGS, bounds.Location, bounds.Width, bounds.Height, outlineColor: null, fillColor: fillColor, outlineWidth: RECT_OUTLINE_WIDTH );
		}

		private void CreatePolygon( Color fillColor, Color outlineColor, params PointF[] points )
		{
			m_shapeEdit.CreatePolygon( TAGS, fillColor, outlineColor, POLY_OUTLINE_WIDTH, POLY_OUTLINE_LINEJOIN, points );
		}

		#endregion
		
		#region Private data

		//	GDE shape tags
		private readonly IEnumerable<string> TAGS = new string[] { };
		
		//	Schematic symbol shape constants
		private const float LINE_OUTLINE_WIDTH = 0.5F;

		private const float RECT_OUTLINE_WIDTH = 1.0F;

		private const float POLY_OUTLINE_WIDTH = 0.5F;
		private const LineJoin POLY_OUTLINE_LINEJOIN = LineJoin.Miter;

		private const string HEADER_TAG = "header";
		private const string TITLE_TAG  = "title";
		private const string BODY_TAG   = "body";
		private const int CAPSENSE_ADC_LEFT_SHIFT = 18;
		private const int ADC_BOTTOM_SHIFT = 36;

		private readonly Color ANNOTATIONS_COLOR = Color.Black;
		private readonly Font  ANNOTATIONS_FONT  = new Font( FontFamily.GenericSansSerif, 10f, FontStyle.Regular, GraphicsUnit.Point, (Byte) 1 );

		private readonly Color CAPSENSE_HEADER_COLOR     = Color.Pink;
		private readonly Color CAPSENSE_ADC_HEADER_COLOR = Color.Pink;
		private readonly Color ADC_HEADER_COLOR          = Color.FromArgb( 0xFF, 0xFF, 0x80 );

		private readonly Color SYMBOL_BODY_COLOR = Color.Gainsboro;

		private readonly CyESymbolType m_type;
		private readonly ICySymbolShapeEdit_v2 m_shapeEdit;

		#region ADC constants

		private const string ADC_TERM_TEXT = "Vin";
		private const string ADC_BODY_TEXT = "ADC";

		private readonly Color ADC_TERM_FILL_COLOR    = Color.White;
		private readonly Color ADC_TERM_OUTLINE_COLOR = Color.Navy;
		/// <summary>
		/// Closed outline drawn as a five-sided arrow pointing right. The first point is repeated
		/// at the end to close it.
		/// </summary>
		private readonly PointF[] ADC_TERM_POINTS = {
														new PointF( -30.0F, 3.0F ),
														new PointF( -24.0F, 3.0F ),
														new PointF( -21.0F, 6.0F ),
														new PointF( -24.0F, 9.0F ),
														new PointF( -30.0F, 9.0F ),
														new PointF( -30.0F, 3.0F ),
													};
		private readonly PointF ADC_TERM_TEXT_LOC = new PointF( -24.0F, -9.0F );

		private readonly PointF ADC_WIRE_START = new PointF( -21.0F, 6.0F );
		private readonly PointF ADC_WIRE_END   = new PointF(  -6.0F, 6.0F );
		private readonly Color  ADC_WIRE_COLOR = Color.Navy;


		private readonly Color ADC_BODY_FILL_COLOR    = Color.FromArgb( 0x00, 0xFF, 0xFF );
		private readonly Color ADC_BODY_OUTLINE_COLOR = Color.Black;
		/// <summary>
		/// Pentagon pointing left, with its tip at (-6, 6) and its right side at x 30. The first
		/// point is repeated to close the outline.
		/// </summary>
		private readonly PointF[] ADC_BODY_POINTS = {
														new PointF( -6.0F, 6.0F ),
														new PointF(  6.0F, 18.0F ),
														new PointF( 30.0F, 18.0F ),
														new PointF( 30.0F, -6.0F ),
														new PointF(  6.0F, -6.0F ),
														new PointF( -6.0F,  6.0F ),
													};
		private readonly PointF ADC_BODY_TEXT_LOCATION = new PointF(  3.0F,  6.0F );

		#endregion
		#endregion
	}

	#endregion
}
