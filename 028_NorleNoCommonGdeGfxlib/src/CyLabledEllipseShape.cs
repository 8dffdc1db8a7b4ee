/*
 * An ellipse that draws a text label on top of itself. The label has its own text matrix, which
 * receives the same flip, move, rotate and scale matrices as the ellipse, so the text keeps up
 * with the shape. The text is laid out in m_creationBounds, which is either the ellipse's edit
 * bounds at construction or a rectangle the caller gives. Font family, style and format are not
 * archived directly. Version 2 passes them through a helper object that exists only around a save
 * or a load, while the older path writes them as string custom fields and parses them back. Both
 * load paths rebuild the Font, and they fall back to the generic sans-serif family when the saved
 * one cannot be created.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NorleNo.Common.Base;
using System.Runtime.InteropServices;


namespace NorleNo.Common.GdeGfxlib
{
	[Guid("84663C19-51C9-4f96-B7F2-77A916331C1A")]
	[CySerializable( Version = 1 )]
	[CyTypeMapper]
	public class CyLabledEllipseShape : CyEllipseShape
	{
		//-----
		private string				m_labelText;
		/// <summary>
		/// Not archived, so a reloaded label is drawn in black.
		/// </summary>
		[CyNonSerializable]
		private Color				m_labelColor = Color.Black;
		/// <summary>
		/// Archived, and after a load it is combined with the restored family and style to rebuild
		/// m_font.
		/// </summary>
		private float				m_emSize;
		[CyNonSerializable]
		private FontFamily			m_family;
		[CyNonSerializable]
		private StringFormat		m_format;
		[CyNonSerializable]
		private FontStyle			m_style;
		[CyNonSerializable]
		private Font				m_font;

		//-----
		// Text transform includes: translate, rotate, scale, fliph, flipv operations.
		private CyMatrix			m_textTransform;
		/// <summary>
		/// The rectangle the text is laid out in; it stays fixed while edits collect in
		/// m_textTransform.
		/// </summary>
		private CyRectangleF		m_creationBounds;

		//-----
		protected CyLabledEllipseShape( CyArchiver ar ) :
			base( ar )
		{
		}

		public CyLabledEllipseShape( RectangleF rect, string text, float emSize, FontFamily family, StringFormat format, FontStyle style ) :
			base( rect )
		{
			// The base constructor has already built the path and set the bounds, so EditBounds is
			// valid when CommonInit reads it.
			CommonInit( text, emSize, family, format, style );
		}

		public CyLabledEllipseShape( PointF location, SizeF size, string text, float emSize, FontFamily family, StringFormat format, FontStyle style ) : 
			base( new RectangleF( location, size ) )
		{
			CommonInit( text, emSize, family, format, style );
		}

		public CyLabledEllipseShape( PointF center, float width, float height, string text, float emSize, FontFamily family, StringFormat format, FontStyle style ) : 
			base( center, width, height )
		{
			CommonInit( text, emSize, family, format, style );
		}

		public CyLabledEllipseShape( float x, float y, float width, float height, string text, float emSize, FontFamily family, StringFormat format, FontStyle style ) : 
			base( new RectangleF( x, y, width, height ) )
		{
			CommonInit( text, emSize, family, format, style );
		}

		public CyLabledEllipseShape( RectangleF rect, string text, float emSize, FontFamily family, StringFormat format, FontStyle style, RectangleF textBounds ) : 
			base( rect )
		{
			CommonInit( text, emSize, family, format, style );
			// Replaces the edit bounds that CommonInit stored with the caller's text rectangle.
			m_creationBounds.RectangleF = textBounds;
		}


		private void CommonInit( string text, float emSize,
			FontFamily family, StringFormat format, FontStyle style )
		{
			m_labelText = text;
			m_emSize = emSize;
			m_family = family;
			m_format = format;
			m_style = style;
			m_font = new Font( m_family, m_emSize, m_style );
			m_textTransform = new CyMatrix();
			// Taken at construction, before any edit reaches the text matrix, so these bounds and
			// the shape start out aligned.
			m_creationBounds = new CyRectangleF( EditBounds );

		}

		//-----
		public Color LabelColor
		{
			get 
			{
				return m_labelColor; 
			}
			set
			{
				m_labelColor = value;
				// Only the color changes, so it repaints with the identity matrix and leaves the
				// geometry alone.
				pvt_Refresh( CyGfxMethods.IdentityMatrix );
			}
		}

		public Font LabelFont
		{
			get
			{
				return m_font;
			}
		}

		/// <summary>
		/// Hides the ellipse's Transform: inside this class the name means the label's matrix,
		/// while the base overrides still update the ellipse's.
		/// </summary>
		private Matrix Transform
		{
			get
			{
				return m_textTransform.Matrix;
			}
		}


		public override void pvt_SingleFlipHorizontalAt( PointF pt )
		{
			Matrix m = GetMatrixFlipHorizontalAt( pt );
			// The label matrix gets the same appended step as the ellipse, which the base call
			// then gets too; leaving out either side would pull text and ellipse apart.
			Transform.Multiply( m, MatrixOrder.Append );
			base.pvt_SingleFlipHorizontalAt( pt );
		}

		public override void pvt_SingleFlipVerticalAt( PointF pt )
		{
			Matrix m = GetMatrixFlipVerticalAt( pt );
			Transform.Multiply( m, MatrixOrder.Append );
			base.pvt_SingleFlipVerticalAt( pt );
		}

		public override void pvt_SingleRotateAt( float degrees, PointF center )
		{
			Matrix m = GetMatrixRotateAt( degrees, center );
			Transform.Multiply( m, MatrixOrder.Append );
			base.pvt_SingleRotateAt( degrees, center );
		}

		public override void pvt_SingleMoveBy( float deltaX, float deltaY )
		{
			Matrix m = GetMatrixMoveBy( deltaX, deltaY );
			Transform.Multiply( m, MatrixOrder.Append );
			base.pvt_SingleMoveBy( deltaX, deltaY );
		}

		public override void pvt_SingleScaleAt( float scaleX, float scaleY, PointF center )
		{
			Matrix	m = GetMatrixScaleAt( scaleX, scaleY, center );
			Transform.Multiply( m, MatrixOrder.Append );
			base.pvt_SingleScaleAt( scaleX, scaleY, center );
		}
		
		public override  void pvt_Draw( PaintEventArgs e, CyStyle style )
		{
			// Draw ellipse first.
			base.pvt_Draw( e, style );

			if( Visible )
			{
				// Draw text after the ellipse so it's not covered over.
				GraphicsState oldState = e.Graphics.Save();
				Matrix m = e.Graphics.Transform;
				// Prepend runs the label matrix first and then the view transform that is already
				// on the Graphics.
				m.Multiply( Transform, MatrixOrder.Prepend );
				e.Graphics.Transform = m;
				using( SolidBrush brush = new SolidBrush( LabelColor ) )
				{
					e.Graphics.DrawString( m_labelText, m_font, brush, m_creationBounds.RectangleF, m_format );
				}
				// Restoring stops the label matrix from affecting whatever is drawn next on this
				// Graphics.
				e.Graphics.Restore( oldState );
			}
		}

		/// <summary>
		/// Filled only around a version 2 save or load, and set back to null after each.
		/// </summary>
		private CyTextShapeSerHelper m_serData;

		//-----
		// Serialization handling.
		[CyOnBeforeSerializationV2]
		private void BeforeSerializeV2( CyArchiver ar )
		{
			// Serialization of text shape
			m_serData = new CyTextShapeSerHelper( m_family.Name, m_style, m_format );
		}
				
		[CyOnAfterSerializationV2]
		private void AfterSerializeV2( CyArchiver ar )
		{
			m_serData = null;
		}
		
		[CyOnDeserializationFixupV2]
		private void DeserializeFixupV2( CyInstanceDesc id, CyClassDesc cd )
		{
			// De-serialization of text shape
			TryCreateFotFamily( m_serData.m_familyName );
			m_style = m_serData.m_style;
			m_format = m_serData.m_format.GetFormat();
			m_font = new Font( m_family, m_emSize, m_style );
			m_serData = null;
		}

		[CyOnBeforeSerialization]
		private void BeforeSerialize( CyInstanceDesc id, CyClassDesc cd )
		{
			// Serialization of text shape
			id.SetCustomField( cd, "family_data", m_family.Name.ToCharArray() );
			// Enums are stored by name; a combined flags value becomes a comma list, which
			// Enum.Parse reads back.
			id.SetCustomField( cd, "format_data_alignment", ( m_format.Alignment ).ToString() );
			id.SetCustomField( cd, "format_data_flags", ( m_format.FormatFlags ).ToString() );
			id.SetCustomField( cd, "format_data_hotkey", ( m_format.HotkeyPrefix ).ToString() );
			id.SetCustomField( cd, "format_data_lineAlign", ( m_format.LineAlignment ).ToString() );
			id.SetCustomField( cd, "format_data_trimming", ( m_format.Trimming ).ToString() );
			id.SetCustomField( cd, "font_style", ( m_style ).ToString() );
		}
				
		[CyOnDeserializationFixup]
		private void DeserializeFixup( CyInstanceDesc id, CyClassDesc cd )
		{
			// De-serialization of text shape
			string famyName = new string( ( char[] )id.GetCustomField( cd, "family_data" ) );
			TryCreateFotFamily( famyName );

			// A new StringFormat gets each property parsed from the names written in
			// BeforeSerialize.
			m_format = new StringFormat();
			string alignStr = ( string )id.GetCustomField( cd, "format_data_alignment" );
			m_format.Alignment = ( StringAlignment )Enum.Parse( typeof( StringAlignment ), alignStr );
			alignStr = ( string )id.GetCustomField( cd, "format_data_flags" );
			m_format.FormatFlags = ( StringFormatFlags )Enum.Parse( typeof( StringFormatFlags ), alignStr );
			alignStr = ( string )id.GetCustomField( cd, "format_data_hotkey" );
			m_format.HotkeyPrefix = ( System.Drawing.Text.HotkeyPrefix )Enum.Parse( typeof( System.Drawing.Text.HotkeyPrefix ), alignStr );
			alignStr = ( string )id.GetCustomField( cd, "format_data_lineAlign" );
			m_format.LineAlignment = ( StringAlignment )Enum.Parse( typeof( StringAlignment ), alignStr );
			alignStr = ( string )id.GetCustomField( cd, "format_data_trimming" );
			m_format.Trimming = ( StringTrimming )Enum.Parse( typeof( StringTrimming ), alignStr );
			alignStr = ( string )id.GetCustomField( cd, "font_style" );
			m_style = ( FontStyle )Enum.Parse( typeof( FontStyle ), alignStr );

			m_font = new Font( m_family, m_emSize, m_style );
		}

		private void TryCreateFotFamily( string requiredFontFamily )
		{
			try 
			{   
				// FontFamily throws when no font of that name is installed, which leads to the
				// fallback below.
				m_family = new FontFamily( requiredFontFamily );
			}
			catch 
			{
				// Records the missing family name and its sans-serif replacement so the
				// substitution can be seen later.
				SubstitutedFonts = requiredFontFamily;
				m_family = new FontFamily( FontFamily.GenericSansSerif.Name );
				ReplaceFont	= m_family.Name;
			};
		}
	}
}
