using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Framework;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Db.GarreTec.EditorSupport;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Terminal shape for the schematic editor: a pentagon or box outline, a direction arrow inside
    /// it, a connection dot and an unconnected square.
    /// </summary>
    [CySerializable(Version = 2)]
    [CyTypeMapper]
    [Guid("AF6E8642-C61E-45ce-8324-79FA3661FFBF")]
    public class CySchematicTermShape : Common.Db.GarreTec.CyTermShape
    {
        #region Private Member Variables, etc.

		/// <summary>
		/// Path coordinates built from a 6-unit length in the static constructor: le = 3, lv = 6,
		/// bk = 18, rv = 15; up = -3, dn = 3.
		/// </summary>
		private static readonly float leX;
		private static readonly float lvX;
		private static readonly float bkX;
		private static readonly float rvX;

		private static readonly float upY;
		private static readonly float dnY;

		/// <summary>
		/// Arrow boxes: sar and dar are both (6, 2, 9, 4); their y doubles as the half height
		/// mirrored about y = 0.
		/// </summary>
		private static readonly float sarX;
		private static readonly float sarY;
		private static readonly float sarW;
		private static readonly float sarH;

		private static readonly float darX;
		private static readonly float darY;
		private static readonly float darW;
		private static readonly float darH;

        [CyNonSerializable]
        private CyStyle m_arrowStyle = null;
        #endregion

        #region Public Properties
        public CyStyle ArrowStyle
        {
            get
            {
                return m_arrowStyle;
            }
            set
            {
                SetArrowStyle(value, true);
            }
        }

        /// <summary>
        /// Pass false when setting several styles in a row so the bounds refresh only once.
        /// </summary>
        protected void SetArrowStyle(CyStyle style, bool performUpdate)
        {
            m_arrowStyle = style;
            if (performUpdate)
            {
                pvt_SetBoundsAndRefresh();
                pvt_OnShapeChanged();
            }
        }
        #endregion

        /// <summary>
        /// The body ends at bk = 18, the far end of the outline.
        /// </summary>
        private float Width
        {
            get
            {
				return bkX;
            }
        }

        #region Constructor
		/// <summary>
		/// Sizes are fixed once for all instances; changing length rescales both the outline and
		/// the arrows.
		/// </summary>
		static CySchematicTermShape()
        {
			float length = 6.0f;

			leX = length * 0.5f;
			lvX = length;
			bkX = length * 3.0f;
			rvX = length * 2.5f;

			upY = -length * 0.5f;
			dnY = +length * 0.5f;

			sarX = length;
			sarY = length / 3.0f;
			sarW = length * 3.0f / 2.0f;
			sarH = length * 2.0f / 3.0f;

			darX = length;
			darY = length / 3.0f;
			darW = length * 3.0f / 2.0f;
			darH = length * 2.0f / 3.0f;
		}

		/// <summary>
		/// The path must exist before any bounds are calculated.
		/// </summary>
		public CySchematicTermShape(CyTermDir dir, CyTermType type, CyAttachedAnnotation ann, float x, float y, bool putTermNameNearTerminal): base(dir, type, ann, x, y)
        {
            // this is needed elsewhere in the calculation scheme, so do it early
            m_gpath = new GraphicsPath();
            PopulateGraphicsPath(m_gpath);

            // the default gfxlib terminal faces right so we'll flip it horizontal if the terminal direction isn't output
            if (dir != CyTermDir.OUTPUT)
            {
                // getting flipped
                this.TransformMultiply(CyShape.GetMatrixFlipHorizontalAt(0, 0), MatrixOrder.Prepend);
            }

            // label
            if (ann != null)
            {
                StringFormat fmt = new StringFormat();	// that way horizontal alignment is determined here, vertical is up to the style file
                fmt.Alignment = this.GetDefaultAlignment(dir);
                fmt.LineAlignment = StringAlignment.Center;	// that way the vertical alignment is taken from the style

				float posX = x;

				switch (dir)
				{
					// Inputs and inout sit to the right of the flip, so their labels go left: x =
					// 100 gives 82 near or 76 far.
					case CyTermDir.INPUT:	// right side pin
					case CyTermDir.INOUT:	
					{
						// Since the file we start with positions the annotation to the far right,
						// the location of the Digital terminal names is calculated by taking the
						// location of the terminal relative to the canvas minus the "width" of the shape
						// minus the length of the shape wire.
						if (putTermNameNearTerminal)
						{
							posX = x - Width;
						}
						else
						{
							// Since the file we start with positions the annotation to the far right,
							// the location of the Symbol terminal names is calculated by taking the
							// location of the terminal relative to the canvas minus the "width" of the shape
							// minus the length of the shape wire and the terminal shape itself.
							posX = x - 6 - Width;
						}
						break;
					}
					
					case CyTermDir.OUTPUT:	// left side pin
					{
						if (putTermNameNearTerminal)
						{
							posX = x + Width;
						}
						else
						{
							posX = x + 6 + Width;
						}
						break;
					}
				}

                ann.StringFormat = fmt;
				ann.MoveTo(new PointF(posX, y));
            }

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Opposite to the symbol terminal, because the flip rule is reversed.
        /// </summary>
        public override StringAlignment GetDefaultAlignment(CyTermDir direction)
        {
            if (direction != CyTermDir.OUTPUT)
            {
                return StringAlignment.Far;
            }
            else
            {
                return StringAlignment.Near;
            }
        }

        public override NorleNoFramework Framework
        {
            get
            {
                return base.Framework;
            }
            set
            {
                base.Framework = value;
            }
        }

        // this IsValid is only for sch term
	    public override bool IsValid(CyCommandID commandId)
	    {
                if (EditorSupporter == null)
                {
                    return false;
                }
                else if (commandId == EditTermNameId)
                {
                    return EditorSupporter.IsCommandValid(this);
                }
                
		        return false;
        }

        public override void pvt_OnStatusChanged(CyStatusChangedEventArgs e)
		{
            base.pvt_OnStatusChanged(e);
        }
        #endregion

        #region Protected Methods
        public override RectangleF pvt_CalcEditBounds()
        {
            float inflationSize = 3;
            // Width + 3 = 21 wide and max(6, 6) = 6 high from (-3, -3), so the box covers x =
            // -3..18 and y = -3..3.
            RectangleF local_bounds = new RectangleF (-inflationSize, -inflationSize, Width + inflationSize, Math.Max (6, dnY - upY));

            RectangleF xform_bounds = CyGfxMethods.ApplyTransform(MyTransform, local_bounds);
            xform_bounds = CyGfxMethods.MakeWidthHeightPositive(xform_bounds);

            ActualEditBounds = xform_bounds;
            return xform_bounds;
        }

        public override RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            RectangleF rect = pvt_CalcEditBounds();

			//peon added conditionally to make resizing work correctly when resizing a symbol
			rect.Inflate(OutlineSize, OutlineSize);
			if (Selected || Active)
			{
				if (Peon != null)
				{
					rect = NorleNo.Common.Base.CyRectangleF.Union(rect, Peon.Center);
				}
			}

            return rect;
        }

        /// <summary>
        /// Call this after Direction changes; the path depends on it.
        /// </summary>
        public override void RebuildShape()
        {
            m_gpath.Reset();
            PopulateGraphicsPath(m_gpath);
        }

        /// <summary>
        /// A closed body from x = 3 to 18 between y = ±3, plus a lead from the pin to x = 3. Inout
        /// has a pointed tip at (18, 0); input and output have the same square box.
        /// </summary>
        private void PopulateGraphicsPath(GraphicsPath gp)
		{
			// draw this connector's shape
			switch (Direction)
            {
			case CyTermDir.INOUT:
                gp.AddLine(leX, 0.0f, lvX, upY);
    			gp.AddLine(lvX, upY,  rvX, upY);
				gp.AddLine(rvX, upY,  bkX, 0.0f);
				gp.AddLine(bkX, 0.0f, rvX, dnY);
				gp.AddLine(rvX, dnY,  lvX, dnY);
				gp.CloseFigure();
				gp.AddLine(0.0f, 0.0f, leX, 0.0f);
				break;
				
			case CyTermDir.INPUT:
				gp.AddLine(leX, 0.0f, lvX, upY);
				gp.AddLine(lvX, upY, bkX, upY);
				gp.AddLine(bkX, upY, bkX, dnY);
				gp.AddLine(bkX, dnY, lvX, dnY);
				gp.CloseFigure();
				gp.AddLine(0.0f, 0.0f, leX, 0.0f);
                break;

			case CyTermDir.OUTPUT:
				gp.AddLine(leX, 0.0f, lvX, upY);
				gp.AddLine(lvX, upY, bkX, upY);
				gp.AddLine(bkX, upY, bkX, dnY);
				gp.AddLine(bkX, dnY, lvX, dnY);
				gp.CloseFigure();
				gp.AddLine(0.0f, 0.0f, leX, 0.0f);
				break;

			default:
				// An unknown direction leaves the path empty, so nothing is drawn.
				Trace.Fail("unknown terminal direction");
				break;
			}
		}

        // This method updates the points of the terminal arrow
        // directions and returns the formed polygon array
        private List<PointF> PopulateTermShapeArrowPoints()
		{
            // Get the terminal default arrow
            List<PointF> points = new List<PointF>();
            RectangleF sarRect = new RectangleF(sarX, sarY, sarW, sarH);
            RectangleF darRect = new RectangleF(darX, darY, darW, darH);

		    // Determine the arrow points based on the terminal direction
		    switch (Direction)
		    {
			    case CyTermDir.INOUT:
				    // Create the terminal double arrow shape's points.
				    points = GetDoubleArrowPoints(darRect);
				    break;

			    case CyTermDir.INPUT:
				    // Create the terminal left arrow shape's points
				    points = GetSingleLeftArrowPoints(sarRect);
				    break;

			    case CyTermDir.OUTPUT:
				    // Create the terminal right arrow shape's points
				    points = GetSingleRightArrowPoints(sarRect);
				    break;

			    default:
				    Trace.Fail("unknown terminal direction");
				    break;
		    }

            return points;
        }

        private static List<PointF> GetSingleLeftArrowPoints(RectangleF rect)
        {
            List<PointF> points = new List<PointF>();

            PointF pt1, pt7, pt2, pt3, pt6, pt5, pt4;
            // With (6, 2, 9, 4): adjHeight = 1.5 and adjWidth = 3, giving a tip at (6, 0),
            // shoulders at x = 9, and a shaft at y = ±0.5 to x = 15.
            float adjHeight = rect.Height * 3 / 8;
            float adjWidth = rect.Width / 3;

            pt1 = new PointF(rect.X, 0);
            pt7 = new PointF(rect.X + adjWidth, rect.Y);
            pt2 = new PointF(rect.X + adjWidth, rect.Y - adjHeight);
            pt3 = new PointF(rect.X + rect.Width, rect.Y - adjHeight);
            // Points are mirrored through -rect.Y, so the arrow is symmetric about y = 0 whatever
            // the rect height.
            pt6 = new PointF(rect.X + rect.Width, -rect.Y + adjHeight);
            pt5 = new PointF(rect.X + adjWidth, -rect.Y + adjHeight);
            pt4 = new PointF(rect.X + adjWidth, -rect.Y);

            points.Add(pt1);
            points.Add(pt7);
            points.Add(pt2);
            points.Add(pt3);
            points.Add(pt6);
            points.Add(pt5);
            points.Add(pt4);

            return points;
        }

        private List<PointF> GetSingleRightArrowPoints(RectangleF rect)
        {
            List<PointF> points = new List<PointF>();

            // Create the termination arrow for output terminals.
            PointF pt1, pt2, pt3, pt4, pt5, pt6, pt7;
            // adjWidth = 6, so the shaft runs from x = 6 to 12 and the tip is at (15, 0).
            float adjHeight = rect.Height * 3 / 8;
            float adjWidth = rect.Width * 2 / 3;

            pt1 = new PointF(rect.X, rect.Y - adjHeight);
            pt2 = new PointF(rect.X + adjWidth, rect.Y - adjHeight);
            pt3 = new PointF(rect.X + adjWidth, rect.Y);
            pt4 = new PointF(rect.X + rect.Width, 0);
            pt5 = new PointF(rect.X + adjWidth, -rect.Y);
            pt6 = new PointF(rect.X + adjWidth, -rect.Y + adjHeight);
            pt7 = new PointF(rect.X, -rect.Y + adjHeight);

            points.Add(pt1);
            points.Add(pt2);
            points.Add(pt3);
            points.Add(pt4);
            points.Add(pt5);
            points.Add(pt6);
            points.Add(pt7);

            return points;
        }

        private static List<PointF> GetDoubleArrowPoints(RectangleF rect)
        {
            List<PointF> points = new List<PointF>();

            // Both thirds give tips at x = 6 and 15 with the shaft between x = 9 and 12.
            float adjWidth = rect.Width / 3;
            float adjWidthMid = rect.Width / 3;
            float adjHeight = rect.Height * 3 / 8;

            PointF pt1, pt2, pt3, pt4, pt5, pt6, pt7, pt8, pt9, pt10;

            pt1 = new PointF(rect.X, 0);
            pt2 = new PointF(rect.X + adjWidth, rect.Y);
            pt3 = new PointF(rect.X + adjWidth, rect.Y - adjHeight);
            pt4 = new PointF(rect.X + adjWidth + adjWidthMid, rect.Y - adjHeight);
            pt5 = new PointF(rect.X + adjWidth + adjWidthMid, rect.Y);
            pt6 = new PointF(rect.X + rect.Width, 0);
            pt7 = new PointF(rect.X + adjWidth + adjWidthMid, -rect.Y);
            pt8 = new PointF(rect.X + adjWidth + adjWidthMid, -rect.Y + adjHeight);
            pt9 = new PointF(rect.X + adjWidth, -rect.Y + adjHeight);
            pt10 = new PointF(rect.X + adjWidth, -rect.Y);

            points.Add(pt1);
            points.Add(pt2);
            points.Add(pt3);
            points.Add(pt4);
            points.Add(pt5);
            points.Add(pt6);
            points.Add(pt7);
            points.Add(pt8);
            points.Add(pt9);
            points.Add(pt10);

            return points;
        }

        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            // push the transform from this object onto the graphics engine
            GraphicsState state = e.Graphics.Save();
            Matrix myMatrix = e.Graphics.Transform;
            // Matrix.Multiply defaults to Prepend, the same as in the symbol terminal.
            myMatrix.Multiply(MyTransform);
            e.Graphics.Transform = myMatrix;

            // draw the symbol
            if (style.Fill != null)
            {
                e.Graphics.FillPath(style.Fill, m_gpath);
            }
            if (style.Outline != null)
            {
                e.Graphics.DrawPath(style.Outline, m_gpath);
            }

            if (DotStyle == null || ArrowStyle == null || RectStyle == null)
            {
                SetupStyles();
            }

            // Draw the Terminal shape arrow
            PointF[] arrowPoints = PopulateTermShapeArrowPoints().ToArray();
            e.Graphics.FillPolygon(ArrowStyle.Fill, arrowPoints);            
            
            // draw the connection dot
            if (IsDot1)
            {
                float dotOffset = -(DotSize / 2.0f);
                e.Graphics.FillEllipse(DotStyle.Fill,
                                        dotOffset, dotOffset,
                                        DotSize, DotSize);
            }

			// draw the square at the end of an unconnected wire
			// this is purposely a different dimension as the display boundary but is
			// the connection point to place wires
            if (!IsConnected)
            {
                float rect_size = 6;
                e.Graphics.DrawRectangle(RectStyle.Outline, -rect_size / 2, -rect_size / 2,  rect_size, rect_size);
            }

            // pop off the transform we did at the beginning
            e.Graphics.Restore(state);

            // Draw the annotation on top of everything 
            // so that we're sure it's readable
            DrawAnnotation(e);
        }
        #endregion

        #region Overlay Methods
        public override bool pvt_DrawOverlayNeeded
		{
			get
			{
				return (m_hasHighlight || base.pvt_DrawOverlayNeeded);
			}
		}

        public override void pvt_DrawOverlay(bool showShadowSelection, PaintEventArgs e)
        {
            base.pvt_DrawOverlay(showShadowSelection, e);

            // draw highlight fill if necessary
            if (m_hasHighlight)
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(128, Color.Red)))
                {
                    e.Graphics.FillRectangle(brush, ActualEditBounds);
                }
            }
        }
		#endregion

		#region Protected Overrides

        /// <summary>
        /// The path is not serialized; it is created empty here and filled in DeserializeFixup.
        /// </summary>
        private CySchematicTermShape(CyArchiver ar) : base(ar) 
        {
            // Non-Serialized
            InitNonSerializable();
        }

        private void InitNonSerializable()
        {
            m_gpath = new GraphicsPath();
        }

        protected CySchematicTermShape(CySchematicTermShape src, ICyCloneHelper helper)
            : base(src, helper)
		{
            // Non-Serialized
            InitNonSerializable();
        }

		[CyClonerV2]
        private CySchematicTermShape Cloner(ICyCloneHelper helper)
        {
            CySchematicTermShape newObj = new CySchematicTermShape(this, helper);
            return newObj;
        }
		#endregion

        #region De-serialization
        [CyOnDeserializationFixup]
        public void DeserializeFixup(CyInstanceDesc id, CyClassDesc cd)
        {
            // Files saved before version 2 carry no styles, so the styles are rebuilt from
            // preferences.
            if (cd.Version < 2)
                SetupStyles();

            // add the shape
			PopulateGraphicsPath(m_gpath);

            // Make sure the annotation bounds are unioned with the editBounds
            pvt_SetBoundsAndRefresh();
        }
        #endregion

        #region Styles

        public override void SetupStyles()
        {
            // get config
            ICyShapePreferences shapeConfig = EditorSupporter != null ? EditorSupporter.ShapePreference : GarreTecShapePreferences.ShapePreference;
            CyArtSupplies artSupplies = IsOnCanvas ? Canvas.ArtSupplies : null;

            // set global sizes( Outline, Dot, Rectangle )
            OutlineSize = shapeConfig.WireSize;
            SetDotSize(shapeConfig.WireDotSize, false);
            SetRectStyle(shapeConfig.GetTerminalRectStyle(artSupplies), false);

            // set local styles( Outline, Dot, Rectangle, Arrow )
            switch (TermType)
            {
                case CyTermType.ANALOG:
                    SetDotStyle(shapeConfig.GetAnalogDotStyle(artSupplies), false);
                    // Every type uses the same white arrow style; only the dot and outline styles
                    // differ by type.
                    SetArrowStyle(shapeConfig.GetWhiteTerminalArrowStyle(artSupplies), false);

                    SetAllStyles(shapeConfig.GetAnalogSchematicTerminalStyles(artSupplies));
                    break;

                case CyTermType.DIGITAL:
                    SetDotStyle(shapeConfig.GetDigitalDotStyle(artSupplies), false);
                    SetArrowStyle(shapeConfig.GetWhiteTerminalArrowStyle(artSupplies), false);

                    SetAllStyles(shapeConfig.GetDigitalSchematicTerminalStyles(artSupplies));
                    break;

                case CyTermType.ANNOTATION:
                    SetDotStyle(shapeConfig.GetAnnotationDotStyle(artSupplies), false);
                    SetArrowStyle(shapeConfig.GetWhiteTerminalArrowStyle(artSupplies), false);

                    SetAllStyles(shapeConfig.GetAnnotationSchematicTerminalStyles(artSupplies));
                    break;
            }
        }
        #endregion

        #region Events

        public override void UpdateFromPreferences()
        {
            base.UpdateFromPreferences();

            SetupStyles();

            // Peon
            if (Annotation != null)
            {
                Annotation.UpdateFromPreferences();
            }
        }

		#endregion

        public override GarreTecClipboardFormat RequiredFormat
        {
            get { return GarreTecClipboardFormat.SCHEMATIC; }
        }
    }
}
