/*
 * An ellipse shape kept as an unrotated box with its top-left corner at the origin, plus a
 * transform matrix that places it in drawing coordinates. The drawable GraphicsPath is rebuilt
 * from these two: the box's ellipse is added and then the transform is applied. Each flip, move,
 * rotate and scale builds a matrix, appends it to the transform and then hands on to the base
 * class. Deserialization fixup turns version 1 fields (position, rotation, radii) into the
 * box-and-matrix form, then rebuilds the path and bounds in the same way as version 2.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using NorleNo.Common.Base;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace NorleNo.Common.GdeGfxlib
{
	[Guid("13849307-FA16-4a0d-B47A-44DD870E3B42")]
	[CySerializable(Version = 2)]
	[CyTypeMapper]
	public class CyEllipseShape : CyShape
	{
		//-----
		private CyRectangleF		m_box;
		/// <summary>
		/// Holds every edit made to the shape, starting with the translation to the creation
		/// corner.
		/// </summary>
		private CyMatrix			m_transform;

		//-----
		protected CyEllipseShape( CyArchiver ar ) : base( ar )
		{
			// The path is not part of the archive, so it is created empty here, and FixUp fills it
			// once the fields are restored.
			InitNonSerializableMembers();
		}

		private void InitNonSerializableMembers()
		{
			m_gpath = new GraphicsPath();
		}

		//---------
		public CyEllipseShape( RectangleF	rect ) :
			this( rect.Left, rect.Top, rect.Width, rect.Height )
		{
		}

		/// <summary>
		/// Converts the center to a top-left corner; e.g. center (10,20), width 6, height 4 gives
		/// left 7, top 18.
		/// </summary>
		public CyEllipseShape( PointF center, float width, float height ) :
			this( center.X - width / 2, center.Y - height / 2, width, height )
		{
		}

		private CyEllipseShape( float left, float top, float width, float height )
		{
			m_gpath = new GraphicsPath();
			// The position goes into the matrix, not into the box; e.g. rect (5,5,10,8) gives box
			// (0,0,10,8) and a matrix offset of (5,5).
			m_transform = new CyMatrix( GetMatrixMoveBy( left, top ) );
			Box = new RectangleF( 0, 0, width, height );

			// The path must exist before the bounds are set, because both bounds methods measure
			// it.
			BuildEllipsePath();
			pvt_SetBoundsAndRefresh();
		}

		protected CyEllipseShape( CyEllipseShape src, ICyCloneHelper helper ) :
			base( src, helper )
		{
			InitNonSerializableMembers();
			m_box = src.m_box;
			// The matrix is built anew from the source so that later edits to the clone do not go
			// through the source's CyMatrix.
			m_transform = new CyMatrix( src.m_transform );
		}

		//---------
		[CyClonerV2]
		private CyEllipseShape Cloner( ICyCloneHelper helper )
		{
			CyEllipseShape res = new CyEllipseShape( this, helper );
			return res;
		}

		//---------
		public override RectangleF pvt_CalcEditBounds()
		{
			return CalcEditBoundsFromGPath( m_gpath );
		}

		public override RectangleF pvt_CalcDisplayBounds( CyStyle style )
		{
			// Reserve space for outline.
			return CalcMaxDisplayBoundsFromGPath( m_gpath, style );
		}

		//-----
		public override PointF Location
		{
			// This is the translation part of the matrix, which is where the box origin lands;
			// after a rotation it need not be the top-left of the bounds.
			get { return new PointF( Transform.OffsetX, Transform.OffsetY ); }
		}

		public override string UserFriendlyIdentification
		{
			get
			{
				return String.Format( "Ellipse [{0}]", CyBasic.ToString( EditBounds, 1 ) );
			}
		}

		//-----
		protected RectangleF Box
		{
			get
			{
				return m_box.RectangleF;
			}
			set
			{
				m_box.RectangleF = value;
			}
		}

		protected Matrix Transform
		{
			get
			{
				return m_transform.Matrix;
			}
			set
			{
				m_transform.Matrix = value;
			}
		}

		private void BuildEllipsePath()
		{
			m_gpath.Reset();
			// Reset first so that a rebuild replaces the ellipse instead of adding a second one.
			m_gpath.AddEllipse( Box );
			m_gpath.Transform( Transform );
		}

		public override void pvt_SingleFlipHorizontalAt( PointF pt )
		{
			Matrix	m = GetMatrixFlipHorizontalAt( pt );
			// Append applies the new step after all earlier ones, so the flip point is in drawing
			// coordinates.
			Transform.Multiply( m, MatrixOrder.Append );
			base.pvt_SingleFlipHorizontalAt( pt );
		}

		public override void pvt_SingleFlipVerticalAt( PointF pt )
		{
			Matrix	m = GetMatrixFlipVerticalAt( pt );
			Transform.Multiply( m, MatrixOrder.Append );
			base.pvt_SingleFlipVerticalAt( pt );
		}

		public override void pvt_SingleMoveBy( float deltaX, float deltaY )
		{
			Matrix	m = GetMatrixMoveBy( deltaX, deltaY );
			Transform.Multiply( m, MatrixOrder.Append );
			base.pvt_SingleMoveBy( deltaX, deltaY );
		}

		public override void pvt_SingleRotateAt( float degrees, PointF center )
		{
			Matrix	m = GetMatrixRotateAt( degrees, center );
			Transform.Multiply( m, MatrixOrder.Append );
			base.pvt_SingleRotateAt( degrees, center );
		}

		public override void pvt_SingleScaleAt( float scaleX, float scaleY, PointF center )
		{
			Matrix	m = GetMatrixScaleAt( scaleX, scaleY, center );
			Transform.Multiply( m, MatrixOrder.Append );
			base.pvt_SingleScaleAt( scaleX, scaleY, center );
		}


		//-----
		[CyOnDeserializationFixupV2]
		[CyOnDeserializationFixup]
		private void FixUp( CyInstanceDesc id, CyClassDesc cd )
		{
			switch ( cd.Version )
			{
				case 1:
					// Copy data from provided instance desc.
					float x = ( float )id.GetFieldValue( "m_x", cd );
					float y = ( float )id.GetFieldValue( "m_y", cd );
					float rotation = ( float )id.GetFieldValue( "m_rotation", cd );
					float xr = ( float )id.GetFieldValue( "m_xRadius", cd );
					float yr = ( float )id.GetFieldValue( "m_yRadius", cd );

					// E.g. x=10, y=20, xr=5, yr=3, rotation 30 gives box (0,0,10,6), a move to
					// (10,20), then a 30 degree turn about (15,23), the ellipse center.
					Box = new RectangleF( 0, 0, 2 * xr, 2 * yr );
					Transform = GetMatrixMoveBy( x, y );
					Matrix m = GetMatrixRotateAt( rotation, new PointF( x + xr, y + yr ) );
					Transform.Multiply( m, MatrixOrder.Append );

					// Falls into version 2 handling so the converted data gets its path and
					// bounds.
					goto case 2;

				case 2:
					BuildEllipsePath();
					pvt_SetBoundsAndRefresh();
					break;

				default:
					// Any version other than 1 or 2 stops loading.
					throw( new Exception( "Unsupported version encountered." ) );
			}
		}

	}
}
